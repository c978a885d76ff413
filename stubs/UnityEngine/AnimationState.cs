// Stand-in of Unity's AnimationState (no engine here): a clip under the name the Animation gave it.
namespace UnityEngine
{
    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
    }
}
