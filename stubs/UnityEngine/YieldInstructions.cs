// Stand-in for UnityEngine's yield instructions: YieldInstruction, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation, Coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;
        internal float currentProgress;

        public bool isDone => done;

        public float progress => done ? 1f : currentProgress;

        /// <summary>
        /// In this class the flag is only stored, since isDone and progress don't read it; in
        /// Unity, false keeps isDone false and progress at 0.9.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete() => done = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeTime;
        internal int yieldFrame;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine) => stack.Contains(routine);
    }
}
