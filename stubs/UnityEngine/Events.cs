// Stand-in for Unity's UnityEvent and UnityAction (UnityEngine.Events); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();

        protected void Add(Delegate d) { if (d != null && !calls.Contains(d)) calls.Add(d); }
        protected void Remove(Delegate d) { calls.Remove(d); }

        // A copy for an instantiated object: listeners on objects inside the copied hierarchy point into the copy.
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            // This copies listeners added by AddListener. Unity's Instantiate copies only
            // persistent listeners set in the inspector, so a clone there starts without the
            // runtime ones.
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in calls)
                copy.calls.Add(d.Target is Object o && map.TryGetValue(o, out var m) ? Delegate.CreateDelegate(d.GetType(), m, d.Method) : d);
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction d in calls.ToArray()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in calls.ToArray()) d(arg0); }
    }
}
