// Stand-in for the Unity engine: YieldInstruction, WaitForSeconds, Coroutine (the stepping) and AsyncOperation.
using System;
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

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string method;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        List<Coroutine> waiters;
        object wait;
        int waitFrame;
        double waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string method)
        {
            this.owner = owner;
            this.root = root;
            this.method = method;
            stack.Push(root);
        }

        // Polled in the frame's coroutine phase, always in a later frame than the yield.
        internal bool Ready
        {
            get
            {
                if (done || Time.frameCount <= waitFrame)
                    return false;
                if (wait is Coroutine c)
                    return c.done;
                if (wait is AsyncOperation op)
                    return op.isDone;
                return !(wait is WaitForSeconds) || Time.timeD >= waitUntil - 1e-6;
            }
        }

        // Runs up to the next yield; a nested IEnumerator runs inside this coroutine.
        internal void Step()
        {
            try
            {
                while (!done)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        if (stack.Count == 0)
                            Finish();
                        continue;
                    }
                    if (done)
                        return;
                    object y = top.Current;
                    if (y is IEnumerator nested)
                    {
                        stack.Push(nested);
                        continue;
                    }
                    wait = y;
                    waitFrame = Time.frameCount;
                    if (y is WaitForSeconds w)
                        waitUntil = Time.timeD + w.seconds;
                    if (y is Coroutine c && !c.done)
                        (c.waiters ?? (c.waiters = new List<Coroutine>())).Add(this);
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Host.Report(e);
            }
        }

        // Coroutines waiting on this one resume at once, as in Unity.
        void Finish()
        {
            done = true;
            foreach (Coroutine w in waiters ?? new List<Coroutine>())
            {
                if (!w.done && ReferenceEquals(w.wait, this) && w.owner.go.IsLive)
                {
                    w.wait = null;
                    w.Step();
                }
            }
        }
    }
}
