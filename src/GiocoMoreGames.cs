/*
 * Asset holding the data for one listed app: title, bundle id, video clip or URL, thumbnail,
 * Android and iOS links, a PlayerPrefs key and device requirements. ControllaSeRequisitiOK tests
 * the current device against the RAM minimum and the excluded graphics APIs. It is also wired to
 * an inspector button. VideoClipNonImpostato is named in the EnableIf attribute on urlVideoClip.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Video;

[CreateAssetMenu(fileName = "More Games", menuName = "LANTEVAN/More Games", order = 3)]
public class GiocoMoreGames : ScriptableObject
{
	[Tooltip("L'ID pubblico dell'app, ad esempio 'com.example.giocoesempio' o '284593857'")]
	public string titoloGioco;

	[Tooltip("L'ID pubblico dell'app, ad esempio 'com.example.giocoesempio' o '284593857'")]
	public string bundleId;

	[Space]
	public VideoClip videoClip;

	[EnableIf("VideoClipNonImpostato")]
	public string urlVideoClip;

	public Texture thumbnail;

	[Space]
	[Tooltip("Il link per il bounding di Android, ad esempio 'market://details?id=com.example.giocoesempio' oppure 'https://play.google.com/store/apps/details?id=com.example.giocoesempio'")]
	public string linkAndroid;

	[Tooltip("Il link per il bounding di iOS, ad esempio 'itms-apps://itunes.apple.com/app/id284593857?mt=8&action=write-review' oppure 'https://apps.apple.com/us/app/gioco-esempio/id284593857'")]
	public string linkIOS;

	[Space]
	[Tooltip("Crea una chiave in PlayerPrefs con un 1 se è stato premuto il link sopra")]
	public string chiavePlayerPrefs;

	[Header("Requisiti del dispositivo")]
	[Tooltip("(In Mb) Se 0 non viene fatto il check")]
	public int ramMinima;

	/// <summary>
	/// Must be non-null when the check runs, because System.Array.IndexOf throws on a null array.
	/// </summary>
	public GraphicsDeviceType[] apiEscluse;

	[ButtonInspector("ControllaSeRequisitiOK", "Conferma OK")]
	[SerializeField]
	private bool inspector_bottone_41;

	private bool VideoClipNonImpostato()
	{
		return this.videoClip == null;
	}

	public bool ControllaSeRequisitiOK()
	{
		// With ramMinima 3000 on a device reporting 2048, the check fails here.
		if (ramMinima > 0 && SystemInfo.systemMemorySize < ramMinima) return false;
		// Passes only when the device's current graphics API is absent from apiEscluse. An empty
		// array accepts every API.
		return System.Array.IndexOf(apiEscluse, SystemInfo.graphicsDeviceType) < 0;
	}
}
