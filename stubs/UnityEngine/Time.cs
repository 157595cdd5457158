// Stand-in for UnityEngine.Time: game clock advanced by EngineHost.Step (scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float unscaledTime { get { return realtimeSinceStartup; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        /// <summary>
        /// No smoothing is done in this stub, unlike Unity, where smoothDeltaTime is a smoothed
        /// average of recent frame times.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = fixedTime = realtimeSinceStartup = levelLoadTime = 0f;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }
}
