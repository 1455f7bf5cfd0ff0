/// <summary>
/// Game events tied to achievements, numbered by position starting with LivelloCompletato as 0.
/// </summary>
public enum EventoAchievement
{
	LivelloCompletato,
	PioloScalato,
	Esploso,
	Elettrizzato,
	Teletrasportato,
	Caduto,
	ComboCompletata,
	ArcadeMorto,
	StoriaCompletata,
	ManoSbloccata,
	ManiCompletate,
	ManiDestreCompletate,
	ManiSinistreCompletate,
	GaraCompletata,
	GareCompletateTutte
}
