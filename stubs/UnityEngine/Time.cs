// Stand-in for Unity (UnityEngine.Time): the player loop's clock.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledTime => time;
        public static float timeSinceLevelLoad => time;
        public static int frameCount { get; internal set; }
    }
}
