// Stand-in for UnityEngine.Time: advanced by a fixed step per frame by the stand-in player (deterministic).
namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta, scaledTime, realtime, fixedTimeValue;
        internal static bool inFixedUpdate;
        internal static int frames;
        public static float deltaTime => inFixedUpdate ? fixedDeltaTime : frameDelta * timeScale;
        public static float unscaledDeltaTime => frameDelta;
        public static float time => inFixedUpdate ? fixedTimeValue : scaledTime;
        public static float realtimeSinceStartup => realtime;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount => frames;
    }
}
