/*
 * Fills one card from a GiocoMoreGames asset and wraps play and pause of its video. It keeps
 * isPlaying in step, so MoreGames.Update only calls Riprendi or Pausa when the state must change.
 */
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
		scrittaTitolo.text = gioco.titoloGioco;
		videoStreaming.onStart = false;
		videoStreaming.thumbnail = gioco.thumbnail;
		videoStreaming.ApplicaThumbnail();
		videoPlayer.clip = gioco.videoClip;
		videoPlayer.url = gioco.urlVideoClip;
		// An assigned clip wins; the URL source is used only when videoClip is null.
		videoPlayer.source = gioco.videoClip != null ? VideoSource.VideoClip : VideoSource.Url;
		// The plain url gets the Android link, and the per-platform links are set separately.
		scriptLinkUrl.url = gioco.linkAndroid;
		scriptLinkUrl.diversificaUrl = true;
		scriptLinkUrl.urlAndroid = gioco.linkAndroid;
		scriptLinkUrl.urlIOS = gioco.linkIOS;
	}

	public void InizializzaVideo()
	{
		// isPlaying turns true only when the callback runs, not when this call returns.
		videoStreaming.Play(() => isPlaying = true);
	}

	public void Riprendi()
	{
		videoPlayer.Play();
		isPlaying = true;
	}

	public void Pausa()
	{
		videoPlayer.Pause();
		isPlaying = false;
	}
}
