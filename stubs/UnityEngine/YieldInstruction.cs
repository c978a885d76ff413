// Stand-in of Unity's YieldInstruction (no engine here): the base of what a coroutine can wait on.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
