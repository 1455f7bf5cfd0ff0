/// <summary>
/// Gameplay distances and limits shared across modes. Changing one affects every mode that reads
/// it.
/// </summary>
public static class Costanti
{
	/// <summary>
	/// Vertical and horizontal rung spacing, in world units (10 by 25).
	/// </summary>
	public const float distanzaPioliY = 10f;

	public const float distanzaPioliX = 25f;

	/// <summary>
	/// The jump and travel distances below are whole counts, unlike the float spacings above.
	/// </summary>
	public const int distanzaTeletrasporto = 20;

	public const int distanzaRazzo = 50;

	public const int distanzaPioloSalterino = 12;

	public const int distanzaSalto = 12;

	public const int distanzaSaltoRazzo = 18;

	public const int distanzaSaltoCorto = 6;

	public const int comboPerRaggiungereUberMode = 100;

	public const float volumeMassimoMusica = 0.3f;

	/// <summary>
	/// Characters the story cards append to their label for each star and for a perfect level.
	/// </summary>
	public const int simboloStellaChar = 0x2605;

	public const int simboloDiamanteChar = 0x25C6;

	/// <summary>
	/// Tags and child name GestoreMateriali looks up to give each setting's materials to the scene objects.
	/// </summary>
	public const string TAG_PROTAGONISTA = "Protagonista";

	public const string TAG_IOSTRUZZO = "Iostruzzo";

	public const string NOME_SFERA = "Sfera";
}
