// Stand-in for the Unity engine's Time, Debug, TextAsset and script attributes (UnityEngine), for running the scripts without Unity.
using System;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }

        public static float deltaTime { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        /// <summary>
        /// Prints to standard output with an "ERROR: " prefix, where Unity records the message in
        /// its console and log as an error entry.
        /// </summary>
        public static void LogError(object message)
        {
            Console.WriteLine("ERROR: " + (message == null ? "Null" : message.ToString()));
        }
    }

    public class TextAsset : Object
    {
        byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Takes a single type only, while Unity's RequireComponent also has constructors for two
        /// or three types.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
