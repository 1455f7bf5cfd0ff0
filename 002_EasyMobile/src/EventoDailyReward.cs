/// <summary>
/// Game actions that can earn a daily reward.
/// </summary>
public enum EventoDailyReward
{
	LivelloStoriaCompletato,
	PartitaArcadeCompletata,
	CorsaCompletata
}
