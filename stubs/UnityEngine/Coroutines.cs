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
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int lastFrame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal bool activation = true;
        public bool isDone => done;
        public float progress { get; internal set; }
        public bool allowSceneActivation { get => activation; set => activation = value; }
        /// <summary>
        /// Nothing can add to this here; Unity offers an AsyncOperation.completed event.
        /// </summary>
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
