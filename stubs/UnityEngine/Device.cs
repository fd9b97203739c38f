// Stand-in for the Unity engine: input, screen and application state, set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Unity's numbers for the keys used and a few common ones.
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftShift = 304,
    }

    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static HashSet<int> buttons = new HashSet<int>();
        internal static List<Touch> touches = new List<Touch>();

        internal static void Reset()
        {
            axes.Clear();
            keys.Clear();
            buttons.Clear();
            touches = new List<Touch>();
        }

        /// <summary>
        /// An axis that was not set gives 0 here; Unity throws ArgumentException for an axis not
        /// set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButton(int button) { return buttons.Contains(button); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        internal static void Reset()
        {
            width = 1280;
            height = 720;
            sleepTimeout = SleepTimeout.SystemSetting;
        }

        /// <summary>
        /// fullscreen is ignored.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public static class Application
    {
        /// <summary>
        /// Fixed to LinuxPlayer and never the editor, whatever machine runs this; Unity reports the
        /// platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }

        public static int targetFrameRate { get; set; } = -1;
    }
}
