using System;
using UnityEngine.Events;

/// <summary>
/// A touch callback; the listeners receive the Tocco that raised it.
/// </summary>
[Serializable]
public class EventoTocco : UnityEvent<Tocco>
{
}
