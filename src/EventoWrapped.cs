/*
 * Wraps a UnityEvent and counts listeners added from code itself, next to the persistent count the
 * event reports. The count only follows calls to AddRuntimeListener and RemoveRuntimeListener.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class EventoWrapped
{
    [SerializeField] public UnityEvent evento;
    private int runtimeListenerCount;

    public int GetPersistentEventCount()
    {
        return this.evento.GetPersistentEventCount();
    }

    public int GetRuntimeEventCount()
    {
        return this.runtimeListenerCount;
    }

    public int GetEventCount()
    {
        return this.GetPersistentEventCount() + this.GetRuntimeEventCount();
    }

    public void Invoke()
    {
        this.evento.Invoke();
    }

    public void AddRuntimeListener(UnityAction funzione)
    {
        this.evento.AddListener(funzione);
        this.runtimeListenerCount++;
    }

    public void RemoveRuntimeListener(UnityAction funzione)
    {
        this.evento.RemoveListener(funzione);
        this.runtimeListenerCount--;
    }
}

[Serializable]
public class EventoWrapped<T> : EventoWrapped
{
    /// <summary>
    /// This hides the base field. Invoke(T) uses this event, while the inherited counters and
    /// AddRuntimeListener still act on the base evento.
    /// </summary>
    [SerializeField] public new UnityEvent<T> evento;

    public void Invoke(T parametro)
    {
        this.evento.Invoke(parametro);
    }
}
