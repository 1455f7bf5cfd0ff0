// Stand-in for Unity's events (UnityEngine CoreModule, UnityEngine.Events): UnityAction delegates and
// UnityEvent with its runtime listeners. Persistent listeners are those set in the inspector (here through the
// editor's UnityEventTools): an object and the name of its method without arguments, serialized with the event,
// so a copy of a prefab calls its own copy; UnityEvent calls them before the runtime ones.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        internal sealed class Persistente
        {
            public Object bersaglio;
            public string metodo;
        }

        [SerializeField] internal List<Persistente> persistenti = new List<Persistente>();

        public int GetPersistentEventCount() { return persistenti.Count; }

        internal void InvocaPersistenti()
        {
            foreach (Persistente p in persistenti.ToArray())
                if (p.bersaglio != null) p.bersaglio.GetType().GetMethod(p.metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(p.bersaglio, null);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> ascoltatori = new List<UnityAction>();
        public void AddListener(UnityAction call) { ascoltatori.Add(call); }
        public void RemoveListener(UnityAction call) { ascoltatori.Remove(call); }
        public void RemoveAllListeners() { ascoltatori.Clear(); }
        public void Invoke() { InvocaPersistenti(); foreach (UnityAction a in ascoltatori.ToArray()) a(); }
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
