// Stand-in for Unity's events (UnityEngine CoreModule, UnityEngine.Events): UnityAction delegates and
// UnityEvent with its runtime listeners. Persistent listeners are those set in the inspector; the start
// program wires what the scene would through AddListener, so their count is always 0 here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        public int GetPersistentEventCount() { return 0; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> ascoltatori = new List<UnityAction>();
        public void AddListener(UnityAction call) { ascoltatori.Add(call); }
        public void RemoveListener(UnityAction call) { ascoltatori.Remove(call); }
        public void RemoveAllListeners() { ascoltatori.Clear(); }
        public void Invoke() { foreach (UnityAction a in ascoltatori.ToArray()) a(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> ascoltatori = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { ascoltatori.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { ascoltatori.Remove(call); }
        public void RemoveAllListeners() { ascoltatori.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in ascoltatori.ToArray()) a(arg0); }
    }
}
