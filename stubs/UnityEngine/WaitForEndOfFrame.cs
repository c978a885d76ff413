// Stand-in of Unity's WaitForEndOfFrame (no engine here): Engine resumes the coroutine after
// LateUpdate of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
