using System;

/// <summary>
/// A reward entry made of a triggering event and an integer amount.
/// </summary>
[Serializable]
public class DailyReward
{
	public EventoDailyReward evento;

	public int valore;
}
