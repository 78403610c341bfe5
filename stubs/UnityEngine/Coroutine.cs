// Stand-in for Unity's coroutine scheduler: Coroutine, YieldInstruction, WaitForSeconds and
// WaitForEndOfFrame. EngineLoop resumes coroutines after Update each frame.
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
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> Running = new List<Coroutine>();

        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal readonly MonoBehaviour Owner;
        internal bool Finished;
        private int _waitFrame = -1;
        private double _waitUntil = -1;
        private bool _endOfFrame;
        private Coroutine _waitFor;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            Running.Add(c);
            c.Step();
            return c;
        }

        internal void Stop()
        {
            Finished = true;
            Running.Remove(this);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in Running.ToArray())
            {
                if (ReferenceEquals(c.Owner, owner))
                {
                    c.Stop();
                }
            }
        }

        internal bool Ready(bool endOfFrame)
        {
            if (Finished || endOfFrame != _endOfFrame)
            {
                return false;
            }
            if (_endOfFrame)
            {
                return true;
            }
            if (_waitFor != null)
            {
                return _waitFor.Finished;
            }
            if (_waitUntil >= 0)
            {
                return Time._time + 1e-6 >= _waitUntil;
            }
            return Time.frameCount > _waitFrame;
        }

        internal void Step()
        {
            _waitFor = null;
            _waitUntil = -1;
            _endOfFrame = false;
            while (!Finished)
            {
                var top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (Finished)
                {
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _waitFrame = Time.frameCount;
                if (current is WaitForSeconds w)
                {
                    _waitUntil = Time._time + w._seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    _endOfFrame = true;
                }
                else if (current is Coroutine other)
                {
                    _waitFor = other;
                }
                else if (current is AsyncOperation op)
                {
                    _stack.Push(op.Wait());
                }
                return;
            }
        }
    }
}
