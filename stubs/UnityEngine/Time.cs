// Stand-in for UnityEngine.Time: game time advancing one fixed step (1/30 s) per frame, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float step = 1f / 30f;

        public static int frameCount => EngineHost.frame;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => step * timeScale;
        public static float time => (float)EngineHost.scaledTime;
    }
}
