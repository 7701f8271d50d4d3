// Stand-in for Unity's coroutine and yield types; Engine.Step resumes them at their point of the frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int lastFrame, lastTick;
        internal double resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.unscaledTimeD + waitTime;
                if (Time.unscaledTimeD < until) return true;
                until = -1;
                return false;
            }
        }
        public override void Reset() { until = -1; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal bool activation = true;
        public bool isDone => done;
        public float progress { get; internal set; }
        public bool allowSceneActivation { get => activation; set => activation = value; }
        Action<AsyncOperation> onCompleted;

        internal void Complete()
        {
            if (done) return;
            done = true;
            progress = 1f;
            var c = onCompleted;
            onCompleted = null;
            if (c != null) Engine.Guard(() => c(this));
        }
    }
}
