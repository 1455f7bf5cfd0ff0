/// <summary>
/// Selects local or world space; Local is 0 and World is 1.
/// </summary>
public enum Coordinate
{
	Local,
	World
}
