// Stand-in of Unity's Animation (no engine here): the clips by name, and which one plays; nothing
// moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField]
        private List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        private string playing;
        private readonly Queue<string> queued = new Queue<string>();

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName });
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = states.Find(x => x.name == name);
            return s == null ? null : s.clip;
        }

        public AnimationState this[string name]
        {
            get { return states.Find(x => x.name == name); }
        }

        public bool Play(string animation)
        {
            if (this[animation] == null)
                return false;
            playing = animation;
            queued.Clear();
            return true;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public void CrossFade(string animation)
        {
            // Switches at once with no fade, unlike Unity's CrossFade, which blends the clips over
            // time.
            Play(animation);
        }

        /// <summary>
        /// Queued names are kept but never played, unlike Unity, which starts them when the current
        /// clip ends.
        /// </summary>
        public void PlayQueued(string animation)
        {
            if (playing == null)
                Play(animation);
            else
                queued.Enqueue(animation);
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }


        /// <summary>Not Unity's: the name of the clip playing now.</summary>
        public string Playing { get { return playing; } }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }
    }
}
