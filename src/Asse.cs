/// <summary>
/// The three spatial axes, numbered 0, 1 and 2 in order.
/// </summary>
public enum Asse
{
	X,
	Y,
	Z
}
