// Stand-in for Unity's UnityEngine.Time (no real clock here): Engine advances it by one frame's time.
namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        internal static void Advance(float frameTime)
        {
            deltaTime = frameTime * scale;
            time += deltaTime;
            // Grows only by frame time here; Unity's follows the real clock.
            realtimeSinceStartup += frameTime;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0f;
            scale = 1f;
        }
    }
}
