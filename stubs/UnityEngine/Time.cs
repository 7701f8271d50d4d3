// Stand-in for Unity's UnityEngine.Time: the engine's clock, advanced by Engine.Step at a fixed frame delta.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD, fixedTimeD, fixedUnscaledTimeD;
        internal static float frameDelta, unscaledDelta;
        internal static bool inFixedStep;
        static float scale = 1f, fixedDelta = 0.02f;

        internal static void Reset()
        {
            timeD = unscaledTimeD = fixedTimeD = fixedUnscaledTimeD = 0;
            frameDelta = unscaledDelta = 0f;
            inFixedStep = false;
            scale = 1f; fixedDelta = 0.02f; maximumDeltaTime = 1f / 3f;
            frameCount = 0; smoothDeltaTime = 0f; captureFramerate = 0;
        }

        public static float time => inFixedStep ? (float)fixedTimeD : (float)timeD;
        public static float deltaTime => inFixedStep ? fixedDelta : frameDelta;
        public static float unscaledTime => inFixedStep ? (float)fixedUnscaledTimeD : (float)unscaledTimeD;
        public static float unscaledDeltaTime => inFixedStep ? fixedDelta : unscaledDelta;
        public static float fixedTime => (float)fixedTimeD;
        /// <summary>
        /// Here this returns the stepped unscaled clock, so it stands still between Engine steps,
        /// unlike Unity, where it is real elapsed time.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledTimeD;
        public static float fixedDeltaTime { get => fixedDelta; set => fixedDelta = Mathf.Max(value, 0.0001f); }
        public static float timeScale
        {
            get => scale;
            set { if (value < 0f || value > 100f) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); else scale = value; }
        }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float smoothDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static int captureFramerate { get; set; }
    }
}
