using UnityEngine;

/// <summary>
/// One tab of the main carousel, with the menu it opens.
/// </summary>
[CreateAssetMenu]
public class DatiSchedaCaroselloMain : ScriptableObject
{
	public Sprite icona;

	public StringaTradotta scritta;

	public TipoMenu destinazione;

	public bool aspettaCheSiaUscito;

	/// <summary>
	/// Stars required before this tab unlocks. Zero means no stars are required.
	/// </summary>
	public int stelleNecessarie;
}
