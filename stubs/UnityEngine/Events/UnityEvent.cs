// Stand-in for the Unity engine's UnityEvent and UnityAction (UnityEngine.Events), for running the scripts without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>ICloneable: Instantiate gives the copy its own listener list.</summary>
    public class UnityEvent : ICloneable
    {
        List<UnityAction> calls = new List<UnityAction>();

        object ICloneable.Clone()
        {
            UnityEvent e = (UnityEvent)MemberwiseClone();
            e.calls = new List<UnityAction>(calls);
            return e;
        }

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                if (call != null) call();
        }
    }

    /// <summary>
    /// Has no RemoveAllListeners, which Unity's one-argument UnityEvent provides.
    /// </summary>
    public class UnityEvent<T0> : ICloneable
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        object ICloneable.Clone()
        {
            UnityEvent<T0> e = (UnityEvent<T0>)MemberwiseClone();
            e.calls = new List<UnityAction<T0>>(calls);
            return e;
        }

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
                if (call != null) call(arg0);
        }
    }
}
