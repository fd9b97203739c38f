// Stand-in for the Unity engine: the host's device part (screen, input) and the reset of device and settings state.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        static partial void ResetDevices()
        {
            Input.Reset();
            Screen.Reset();
            Application.targetFrameRate = -1;
            Social.Reset();
            RenderSettings.Reset();
            QualitySettings.Reset();
            AudioListener.volume = 1f;
            Random.Reset();
        }

        public static void SetScreen(int width, int height) { Screen.SetResolution(width, height, true); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void SetTouches(params Touch[] touches) { Input.touches = new List<Touch>(touches ?? new Touch[0]); }
        public static void SetKey(KeyCode key, bool down) { _ = down ? Input.keys.Add(key) : Input.keys.Remove(key); }
        public static void SetMouseButton(int button, bool down) { _ = down ? Input.buttons.Add(button) : Input.buttons.Remove(button); }
    }
}
