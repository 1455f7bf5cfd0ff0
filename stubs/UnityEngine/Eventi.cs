// Stand-in for Unity's events (UnityEngine CoreModule, UnityEngine.Events): UnityAction delegates and
// UnityEvent with its runtime listeners and its persistent calls. Persistent calls are those set in the
// inspector (a target object and its method's name, written by the editor's UnityEventTools): they are
// serialized, so the copy that Instantiate makes of a prefab calls the copy's own objects; runtime listeners
// are not copied. They run before the runtime listeners, as in Unity.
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
        class ChiamataPersistente
        {
            public Object target;
            public string metodo;
            public bool conFloat;
            public float argomentoFloat;
        }

        [SerializeField] List<ChiamataPersistente> m_PersistentCalls = new List<ChiamataPersistente>();

        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

        internal void AggiungiPersistente(Object target, string metodo, float? argomentoFloat = null)
        {
            m_PersistentCalls.Add(new ChiamataPersistente { target = target, metodo = metodo, conFloat = argomentoFloat.HasValue, argomentoFloat = argomentoFloat ?? 0f });
        }

        /// <summary>
        /// Each persistent call's public method on its target, taking the event's arguments, or the float written with a
        /// float call; a destroyed target is skipped.
        /// </summary>
        protected void InvocaPersistenti(Type[] tipi, object[] argomenti)
        {
            foreach (ChiamataPersistente c in m_PersistentCalls.ToArray())
                if (c.target != null) c.target.GetType().GetMethod(c.metodo, BindingFlags.Instance | BindingFlags.Public, null, c.conFloat ? new[] { typeof(float) } : tipi, null).Invoke(c.target, c.conFloat ? new object[] { c.argomentoFloat } : argomenti);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> ascoltatori = new List<UnityAction>();
        public void AddListener(UnityAction call) { ascoltatori.Add(call); }
        public void RemoveListener(UnityAction call) { ascoltatori.Remove(call); }
        public void RemoveAllListeners() { ascoltatori.Clear(); }
        public void Invoke()
        {
            InvocaPersistenti(Type.EmptyTypes, null);
            foreach (UnityAction a in ascoltatori.ToArray()) a();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> ascoltatori = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { ascoltatori.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { ascoltatori.Remove(call); }
        public void RemoveAllListeners() { ascoltatori.Clear(); }
        public void Invoke(T0 arg0)
        {
            InvocaPersistenti(new[] { typeof(T0) }, new object[] { arg0 });
            foreach (UnityAction<T0> a in ascoltatori.ToArray()) a(arg0);
        }
    }
}
