using System;
using UnityEngine.Events;

/// <summary>
/// A two-touch gesture callback; the listeners receive the Gesture that raised it.
/// </summary>
[Serializable]
public class EventoGesture : UnityEvent<Gesture>
{
}
