// Stands in for the Unity engine: UnityEngine.Time, advanced by EngineHost.Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        internal static float realtimeSinceStartup { get; set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        internal static int frameCount { get; set; }
    }
}
