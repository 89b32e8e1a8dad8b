// Stand-in for the Unity engine's Time and Debug: simulated clock advanced by the loop; log lines go through Host.Print.
namespace UnityEngine
{
    public static class Time
    {
        static double clock;
        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static void Advance(float dt) { clock += dt; time = (float)clock; }
        internal static void Reset() { clock = 0; time = 0; deltaTime = 0; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
    }
}
