// Stand-in for the Unity engine's Input, KeyCode, Screen, GUI, SystemInfo and Handheld: values the host sets, GUI.Button clicks by label.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>();
        static int keysFrame = -1;

        internal static void Reset() { axes.Clear(); keysDown.Clear(); buttons.Clear(); keysFrame = -1; }

        // host side
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetKeyDown(KeyCode key) { keysDown.Add(key); keysFrame = Time.frameCount + 1; }
        public static void SetMouseButton(int button, bool held) { if (held) buttons.Add(button); else buttons.Remove(button); }

        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        // a key set by the host is down during the next frame only
        public static bool GetKeyDown(KeyCode key)
        {
            if (Time.frameCount > keysFrame) keysDown.Clear();
            return Time.frameCount == keysFrame && keysDown.Contains(key);
        }
        public static bool GetMouseButton(int button) { return buttons.Contains(button); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// The height stays at 720 until code sets it, whereas Unity reports the real pixel height
        /// of the screen or window.
        /// </summary>
        public static int height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        internal static void Reset() { height = 720; sleepTimeout = SleepTimeout.SystemSetting; }
    }

    public static class GUI
    {
        internal static string clickLabel;
        static string passLabel;
        internal static void Reset() { clickLabel = null; passLabel = null; }
        internal static void BeginPass() { passLabel = clickLabel; clickLabel = null; }
        internal static void EndPass() { passLabel = null; }

        // true once, in the OnGUI pass after Host.ClickGui(text)
        public static bool Button(Rect position, string text)
        {
            if (passLabel == null || passLabel != text) return false;
            passLabel = null;
            return true;
        }
    }

    public static class SystemInfo
    {
        // this machine's memory in MB
        public static int systemMemorySize { get; } = (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        /// <summary>
        /// The identifier comes from the machine name alone, so two machines with the same name get
        /// the same value, whereas Unity derives it from the device's hardware.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var h = 17L;
                foreach (var ch in System.Environment.MachineName) h = (h * 31 + ch) % 1000000007L;
                return "device-" + h.ToString("x8");
            }
        }
    }

    public static class Handheld
    {
        public static void Vibrate() { Host.Print("Handheld.Vibrate"); }
    }
}
