/// <summary>
/// Two shimmy directions, with Sinistra as 0 and Destra as 1.
/// </summary>
public enum DirezioneShimmy
{
	Sinistra,
	Destra
}
