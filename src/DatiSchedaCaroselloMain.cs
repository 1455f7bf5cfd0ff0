using UnityEngine;

/// <summary>
/// One tab of the main carousel, with the menu it opens.
/// </summary>
[CreateAssetMenu]
public class DatiSchedaCaroselloMain : ScriptableObject
{
	public Sprite icona;

	public Sprite sfondo;

	public StringaTradotta scritta;

	public TipoMenu destinazione;

	public bool aspettaCheSiaUscito;

	/// <summary>
	/// Stars required before this tab unlocks. Zero means no stars are required.
	/// </summary>
	public int stelleNecessarie;

	/// <summary>
	/// Whether the card is built with its notification badge on.
	/// </summary>
	[HideInInspector]
	public bool mostraNotifica;
}
