// Stand-in for UnityEngine.Time: a fixed step of 1/60 s per frame, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public const float Step = 1f / 60f;
        internal static double _time;
        internal static double _unscaledTime;

        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
        public static float deltaTime => Step * timeScale;
        public static float unscaledDeltaTime => Step;
        public static float time => (float)_time;
        public static float unscaledTime => (float)_unscaledTime;
        /// <summary>
        /// This counts unscaled frame steps, not wall-clock time as in Unity, so it does not
        /// advance between frames.
        /// </summary>
        public static float realtimeSinceStartup => (float)_unscaledTime;

        internal static void Advance()
        {
            frameCount++;
            _time += deltaTime;
            _unscaledTime += Step;
        }

        internal static void Reset()
        {
            frameCount = 0;
            _time = 0;
            _unscaledTime = 0;
            timeScale = 1f;
        }
    }
}
