// Stand-in of Unity's Time (no engine here): a fixed step per frame, so every run is the same.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>One frame: 1/16 s, exact in binary, so times add up without drift.</summary>
        public const float Step = 0.0625f;

        public static float deltaTime { get { return Step; } }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get { return time; } }

        internal static void Advance()
        {
            time += Step;
        }

        internal static void Reset()
        {
            time = 0f;
        }
    }
}
