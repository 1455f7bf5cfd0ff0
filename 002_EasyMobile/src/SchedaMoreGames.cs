using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class SchedaMoreGames : MonoBehaviour
{
	public Text scrittaTitolo;

	public VideoPlayer videoPlayer;

	public VideoStreaming videoStreaming;

	public RawImage rawImage;

	public ApriLinkUrl scriptLinkUrl;

	[ReadOnly]
	public bool isPlaying;

	/// <summary>
	/// Hidden from the Inspector, yet still public and serialized.
	/// </summary>
	[HideInInspector]
	public bool wasPlaying;

	public void Inizializza(GiocoMoreGames gioco)
	{
	}

	public void InizializzaVideo()
	{
	}

	public void Riprendi()
	{
	}

	public void Pausa()
	{
	}
}
