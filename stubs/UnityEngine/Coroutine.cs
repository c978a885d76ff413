// Stand-in of Unity's Coroutine (no engine here): an iterator stack that Engine advances each
// frame; it waits on null or an int (one frame), WaitForSeconds, WaitForEndOfFrame, another
// Coroutine or a nested IEnumerator.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal object waitingOn;
        internal float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (finished)
                return false;
            if (waitingOn is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame)
                return false;
            if (waitingOn is WaitForSeconds)
                return Time.time >= resumeTime;
            if (waitingOn is Coroutine)
                return ((Coroutine)waitingOn).finished;
            // Any other yielded object resumes on the next frame here, even an AsyncOperation.
            // Unity waits on an AsyncOperation until it is done.
            return true;
        }

        /// <summary>Runs the routine up to its next yield.</summary>
        internal void MoveNext()
        {
            while (!finished)
            {
                if (owner == null)
                {
                    finished = true;
                    return;
                }
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Engine.ReportException(e);
                    finished = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        finished = true;
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                waitingOn = current;
                if (current is WaitForSeconds)
                    resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                return;
            }
        }
    }
}
