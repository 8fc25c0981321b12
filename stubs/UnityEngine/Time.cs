// Stand-in for UnityEngine.Time: clocks advanced by the frame loop (EngineHost.Frame).
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This stub returns deltaTime unsmoothed, unlike Unity, which smooths it over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
