// Stand-in for Unity (UnityEngine.Coroutine): a running IEnumerator of a MonoBehaviour, resumed by the host each frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private float _resumeAt;
        private Coroutine _awaited;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _stack.Push(routine);
        }

        internal MonoBehaviour Owner { get; }

        internal bool Done { get; private set; }

        internal void Stop()
        {
            Done = true;
        }

        // Runs until the next yield that waits; false once finished.
        internal void Step()
        {
            if (Done)
                return;
            if (Time.time + 1e-4f < _resumeAt || (_awaited != null && !_awaited.Done))
                return;
            _awaited = null;
            while (_stack.Count > 0)
            {
                if (!Owner || Done)
                {
                    Done = true;
                    return;
                }
                IEnumerator top = _stack.Peek();
                if (!top.MoveNext())
                {
                    _stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                    _resumeAt = Time.time + wait.Seconds;
                else if (current is Coroutine other)
                    _awaited = other;
                return;
            }
            Done = true;
        }
    }
}
