/// <summary>
/// Eight compass directions, clockwise from Nord, so each step is 45 degrees.
/// </summary>
public enum Direzione2D
{
	Nord,
	NordEst,
	Est,
	SudEst,
	Sud,
	SudOvest,
	Ovest,
	NordOvest
}
