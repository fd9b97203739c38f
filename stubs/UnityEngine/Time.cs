// Stand-in for the Unity engine: Time (the clock moves only with the host's frames).
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)timeD; } }
        /// <summary>
        /// Adds up the host's frame lengths, unlike Unity, which reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaledD; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            timeD += deltaTime;
            unscaledD += seconds;
        }

        internal static void Reset()
        {
            timeD = unscaledD = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
