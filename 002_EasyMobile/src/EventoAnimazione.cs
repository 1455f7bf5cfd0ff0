using System;
using UnityEngine.Events;

/// <summary>
/// Fires the event once the animation reaches the given progress fraction.
/// </summary>
[Serializable]
public class EventoAnimazione
{
	public float percentualeProgresso;

	public UnityEvent evento;
}
