// Stand-in of Unity's AnimationClip (no engine here): a named motion of a length in seconds.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
    }
}
