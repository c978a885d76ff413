// Stand-in of Unity's WaitForSeconds (no engine here): Engine resumes the coroutine once Time.time
// has advanced by the seconds.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
