// Stand-in for the Unity engine's Application, Screen and SystemInfo (UnityEngine), for running the scripts without Unity.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable, ReachableViaLocalAreaNetwork = 2
    }

    public enum ThreadPriority
    {
        Low = 0, BelowNormal = 1
    }

    /// <summary>The host sets platform, paths and reachability; Quit and OpenURL only log.</summary>
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "ralsario-persistent").Replace('\\', '/');
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets").Replace('\\', '/');
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed defaults that the host may overwrite, whereas Unity reports the real
        /// screen or window size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Both values are fixed strings here, whereas Unity reports the real operating system and
        /// an identifier for each device.
        /// </summary>
        public static string operatingSystem { get { return "Stand-in OS"; } }
        public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
    }
}
