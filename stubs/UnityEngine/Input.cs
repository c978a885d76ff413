// Stand-in of Unity's Input (no engine here): the host sets the touches of the next frame with
// SetTouches (the stand-in's own call); they last that one frame.
namespace UnityEngine
{
    public static class Input
    {
        private static Touch[] next = new Touch[0];
        private static Touch[] current = new Touch[0];

        /// <summary>Not Unity's: the touches that the next frame reports.</summary>
        public static void SetTouches(params TouchPhase[] phases)
        {
            next = new Touch[phases.Length];
            for (int i = 0; i < phases.Length; i++)
                next[i] = new Touch { fingerId = i, phase = phases[i] };
        }

        internal static void BeginFrame()
        {
            current = next;
            next = new Touch[0];
        }

        internal static void EndFrame()
        {
            current = new Touch[0];
        }

        public static int touchCount { get { return current.Length; } }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }

    }
}
