// Stand-in for the Unity engine's Input, KeyCode and Touch (UnityEngine), for running the scripts without Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97, S = 115,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public enum TouchPhase
    {
        Began, Moved
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>What the host feeds: the setters below hold until changed; Down/Up last one frame (NextFrame clears them).</summary>
    public static class Input
    {
        static Vector3 mouse;
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get { return mouse; } }
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        public static Touch GetTouch(int index) { return current[index]; }
        public static bool GetMouseButton(int button) { return buttons.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float v;
            // Unlike Unity's default axes, Horizontal and Vertical below jump straight to -1, 0 or
            // 1 with no smoothing, and they follow only the arrow keys, not A/D or W/S.
            if (axes.TryGetValue(axisName, out v)) return v;
            // The default axes follow the arrow keys.
            if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
            if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
            // An unknown axis name gives 0 here, where Unity throws an ArgumentException for an
            // axis that is not set up.
            return 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            float v = GetAxis(axisName);
            return v > 0 ? 1f : v < 0 ? -1f : 0f;
        }

        public static void SetMousePosition(Vector3 position) { mouse = position; }

        public static void PressMouse(int button)
        {
            if (buttons.Add(button)) buttonsDown.Add(button);
        }

        public static void ReleaseMouse(int button)
        {
            if (buttons.Remove(button)) buttonsUp.Add(button);
        }

        public static void PressKey(KeyCode key)
        {
            if (keys.Add(key)) keysDown.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            keys.Remove(key);
        }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetTouches(params Touch[] touches) { current = touches ?? new Touch[0]; }

        /// <summary>End of a frame: the animators and mouse messages for it, then the one-frame flags go.</summary>
        public static void NextFrame()
        {
            Animator.UpdateAll();
            Camera.SendMouseEvents();
            buttonsDown.Clear();
            buttonsUp.Clear();
            keysDown.Clear();
        }
    }
}
