/// <summary>
/// Chooses two-dimensional or three-dimensional handling; Dimensione2D is 0, Dimensione3D is 1.
/// </summary>
public enum Dimensioni
{
	Dimensione2D,
	Dimensione3D
}
