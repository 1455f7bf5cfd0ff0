/// <summary>
/// Game actions that can earn a daily reward. Values serialize by position, so new ones go at the end.
/// </summary>
public enum EventoDailyReward
{
	LivelloStoriaCompletato,
	PartitaArcadeCompletata,
	CorsaCompletata,
	OttieniStelle,
	SuperaCorsaArrivandoSecondo,
	PiazzaCorsaPrimo,
	PiazzaCorsaSuiPodio
}
