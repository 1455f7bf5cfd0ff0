/// <summary>
/// Six directions along three axes, numbered from Up as 0.
/// </summary>
public enum Direzione
{
	Up,
	Down,
	Left,
	Right,
	Back,
	Front
}
