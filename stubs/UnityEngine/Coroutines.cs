// Stand-in for Unity's coroutine and Invoke scheduling (Coroutine, WaitForSeconds, Invoke by name); not Unity's code.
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

    /// <summary>
    /// In this stub it derives from YieldInstruction; Unity's WaitForSecondsRealtime derives from
    /// CustomYieldInstruction instead.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Coroutine waitFor;
        internal double resumeAt;
        internal bool realtime, done;
        internal int frame;
        internal Coroutine() { }
    }

    internal sealed class PendingInvoke
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double due, rate;
    }

    internal static partial class Engine
    {
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in routines.ToArray())
                if (ReferenceEquals(co.owner, owner) && match(co)) Finish(co);
        }

        internal static void Finish(Coroutine co)
        {
            co.done = true;
            routines.Remove(co);
        }

        static bool Ready(Coroutine co)
        {
            if (co.done) return false;
            if (co.frame >= frame) return false;
            if (co.waitFor != null && !co.waitFor.done) return false;
            double now = co.realtime ? Time.unscaled : Time.scaled;
            return now + 1e-6 >= co.resumeAt;
        }

        /// <summary>
        /// Here this runs after every LateUpdate of the frame, since the host steps coroutines
        /// last. In Unity, coroutines resuming from yield null or WaitForSeconds run after Update
        /// and before LateUpdate.
        /// </summary>
        internal static void RunRoutines()
        {
            foreach (var co in routines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.Live) { Finish(co); continue; }
                if (Ready(co)) Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e.ToString()); Finish(co); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                co.frame = frame; co.waitFor = null; co.realtime = false; co.resumeAt = double.MinValue;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is Coroutine other) { if (other.done) continue; co.waitFor = other; }
                else if (y is WaitForSeconds w) co.resumeAt = Time.scaled + w.seconds;
                else if (y is WaitForSecondsRealtime r) { co.realtime = true; co.resumeAt = Time.unscaled + r.seconds; }
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, due = Time.scaled + time, rate = rate });
        }

        internal static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.scaled + 1e-6 < inv.due) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                if (FindMethod(inv.owner.GetType(), inv.method) == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Send(inv.owner, inv.method);
            }
        }
    }
}
