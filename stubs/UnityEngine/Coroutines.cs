// Stand-in for Unity's coroutine types (Coroutine, yield instructions, AsyncOperation) and the runner that resumes them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public virtual bool isDone => done;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool finished, endOfFrame;
        internal object waitingFor;
        internal double resumeAt;
        internal int resumeFrame;
    }

    static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var c in running.ToArray())
                if (c.owner == (object)owner && which(c)) { c.finished = true; running.Remove(c); }
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (c.finished) return;
            if (!more)
            {
                c.finished = true;
                running.Remove(c);
                foreach (var p in running.ToArray()) if (p.waitingFor == c && !p.finished && EngineHost.frame >= p.resumeFrame) Step(p);
                return;
            }
            var y = c.routine.Current;
            c.endOfFrame = y is WaitForEndOfFrame;
            c.resumeFrame = c.endOfFrame && EngineHost.inFrame && !EngineHost.inEndPhase ? EngineHost.frame : EngineHost.frame + 1;
            if (y is WaitForSeconds w) c.resumeAt = EngineHost.scaledTime + w.seconds;
            if (y is IEnumerator e && !(y is CustomYieldInstruction)) y = Start(c.owner, e, null);
            c.waitingFor = y;
        }

        static bool Ready(Coroutine c)
        {
            if (EngineHost.frame < c.resumeFrame) return false;
            try
            {
                switch (c.waitingFor)
                {
                    case WaitForSeconds _: return EngineHost.scaledTime >= c.resumeAt - 1e-6;
                    case Coroutine k: return k.finished;
                    case CustomYieldInstruction y: return !y.keepWaiting;
                    case AsyncOperation op: return op.isDone;
                    default: return true;
                }
            }
            catch (Exception e) { Debug.LogException(e); return true; }
        }

        internal static void Resume(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
                if (!c.finished && c.endOfFrame == endOfFrame && c.owner.gameObject.activeInHierarchy && Ready(c)) Step(c);
        }
    }
}
