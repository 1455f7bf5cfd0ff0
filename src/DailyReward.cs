using System;
using System.Collections.Generic;

/// <summary>
/// A reward entry made of a triggering event and an integer amount. As a mode's daily objective it
/// has up to two events with the value each must reach, whether each is done today, and the days
/// after today on which a reminder is scheduled.
/// </summary>
[Serializable]
public class DailyReward
{
	public EventoDailyReward evento;

	public int valore;

	public bool isAttivo;

	public EventoDailyReward eventoUno;

	public int valoreEventoUno;

	public EventoDailyReward eventoDue;

	public int valoreEventoDue;

	public bool eventoUnoCompletato;

	public bool eventoDueCompletato;

	public bool hadRitiratoDiamante;

	public List<int> giorniUnLocco;
}
