// Stand-in for the Vuforia AR SDK's behaviour bases and platform players under src/Vuforia (Vuforia), for running the scripts without the SDK.
using UnityEngine;

namespace Vuforia
{
    public class VuforiaAbstractBehaviour : MonoBehaviour
    {
        // The SDK starts the camera and its object tracker with the scene.
        protected virtual void Awake()
        {
            TrackerManager.Instance.GetTracker<ObjectTracker>().Start();
        }

        // The SDK's platform glue; there is no platform behind it here, so it only says which was picked.
        protected void SetUnityPlayerImplementation(IUnityPlayer implementation)
        {
            Debug.Log("Vuforia: " + implementation.GetType().Name);
        }
    }

    public class VideoBackgroundAbstractBehaviour : MonoBehaviour
    {
    }

    public class VideoBackgroundManagerAbstractBehaviour : MonoBehaviour
    {
    }

    public class VirtualButtonAbstractBehaviour : MonoBehaviour
    {
    }

    public class VuMarkAbstractBehaviour : MonoBehaviour
    {
    }

    public class WebCamAbstractBehaviour : MonoBehaviour
    {
    }

    public class WordAbstractBehaviour : MonoBehaviour
    {
    }

    public class ComponentFactoryStarterBehaviour : MonoBehaviour
    {
    }

    public interface IUnityPlayer
    {
    }

    public class NullUnityPlayer : IUnityPlayer
    {
    }

    public class AndroidUnityPlayer : IUnityPlayer
    {
    }

    public class IOSUnityPlayer : IUnityPlayer
    {
    }

    public class PlayModeUnityPlayer : IUnityPlayer
    {
    }

    public class WSAUnityPlayer : IUnityPlayer
    {
    }

    public static class VuforiaRuntimeUtilities
    {
        // Play mode is the editor's platform as the host sets it; no Windows Store runtime runs here.
        public static bool IsPlayMode()
        {
            return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;
        }

        public static bool IsWSARuntime()
        {
            return false;
        }
    }
}
