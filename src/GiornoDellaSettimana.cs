/// <summary>
/// Weekdays starting with Lunedi as 0, unlike System.DayOfWeek, which starts on Sunday.
/// </summary>
public enum GiornoDellaSettimana
{
	Lunedi,
	Martedi,
	Mercoledi,
	Giovedi,
	Venerdi,
	Sabato,
	Domenica
}
