using UnityEngine;

/// <summary>
/// One asset per setting. It groups that setting's music, tint, sky colours, scenery prefabs and
/// arcade piece ranges.
/// </summary>
[CreateAssetMenu]
public class AssetAmbientazione : ScriptableObject
{
	public Ambientazione ambientazione;

	public TracciaMusicale[] tracceMusicali;

	public Color tintaUberMaterial;

	public ColoreCielo coloreCielo;

	/// <summary>
	/// Skybox of the setting and the materials of the protagonists and ostriches in its scene.
	/// </summary>
	public Material materiale;

	public Material[] materialiProtagonista;

	public Material[] materialiIostruzzo;

	public GameObject[] oggettiVolanti;

	public GameObject oggettiAllaBase;

	public GameObject oggettiAncoratiAlGiocatore;

	public GameObject oggettiPermanenti;

	public GameObject oggettiTunnel;

	public GameObject oggettoMenu;

	/// <summary>
	/// The two arcade piece descriptions mark the easy and hard ends of this setting's arcade
	/// difficulty range.
	/// </summary>
	[Space]
	public DescrizioneBlocco pezziArcadeDifficoltaMinima;

	public DescrizioneBlocco pezziArcadeDifficoltaMassima;
}
