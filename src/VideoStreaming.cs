/*
 * Shows a placeholder image on a RawImage, prepares and plays a VideoPlayer, then fades the image
 * away once playback has had time to start. Play starts the PlayVideo coroutine and stops any
 * earlier one, so only one runs at a time. Start calls Play when onStart is set, and CaricaVideo
 * first points a player at an address. Without internet the callback runs and the object is
 * deactivated instead. ApplicaThumbnail restores the placeholder and the audio routing before a
 * play.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Events;
using UnityEngine;
using System;

public class VideoStreaming : MonoBehaviour
{
    [Header("CONTROLLI")]
    //controllare il video, off per gestire il video in altro script.
    public bool onStart = true;
    //attiva l'audio del video.
    public bool usaAudio;
    //texture in attesa del caricamento video 
    [OnValueChanged("ApplicaThumbnail")]
    public Texture thumbnail;
    //tempo massimo di attesa durante il controllo di internet.
    [Tooltip("tempo massimo di attesa durante il controllo di internet.")]
    public int timeOutRichiestaConnessione = 10;
    //delay per l'inizio del video
    [Tooltip("delay per l'inizio del video")]
    public float delay;

    [EnableIf("usaAudio")]
    //audio sounce del video.
    public AudioSource audioSource;

    public UnityEvent eventoOnPlay;

    [Header("SCHERMO IN RICHIESTA DEL VIDEO")]
    //Schermo di plry video/message sottotitolo
    public RawImage rawImage;

    public VideoPlayer videoPlayer;

    [EnableInPlayMode]
    //Debug play manuale:
    [ButtonInspector("InspectorPlay", "Play video")]
    [SerializeField] bool inspector_bottone_29;

    [ReadOnly]
    public bool inizializzato = false;

    Coroutine coroutinePlay;
    NetworkManager networkManager;

    [SerializeField][ReadOnly] bool isInizializzando;

    void Start()
    {
        if (onStart)
        {
            Play();
        }
    }

    //Public methods:
    public void Play(Action callback = null)
    {
        // Stopping the running coroutine keeps two plays from fading the image or calling
        // callbacks at the same time.
        if (coroutinePlay != null)
            StopCoroutine(coroutinePlay);
        coroutinePlay = StartCoroutine(PlayVideo(callback));
    }

    /// <summary>
    /// Streams the video at the address on the given player and plays it.
    /// </summary>
    public void CaricaVideo(VideoPlayer player, string url)
    {
        videoPlayer = player;
        videoPlayer.source = VideoSource.Url;
        videoPlayer.url = url;
        Play();
    }
    IEnumerator PlayVideo(Action callback = null)
    {
        rawImage.gameObject.SetActive(true);
        // Preparation happens once per component: isInizializzando blocks a second start while
        // waiting, and inizializzato is set even when the wait ends by timeout, so preparation is
        // not tried again.
        if (videoPlayer != null && !inizializzato && !isInizializzando)
        {
            isInizializzando = true;
            videoPlayer.Prepare();
            // The limit is in unscaled time, so the time scale does not stretch it; with the
            // default of 10, the wait ends after 10 real seconds even if the video is not
            // prepared.
            float limite = Time.unscaledTime + timeOutRichiestaConnessione;
            while (!videoPlayer.isPrepared && Time.unscaledTime < limite)
                yield return null;
            inizializzato = true;
        }
        // Checked after preparation; NotReachable means the device has no network of any kind.
        bool haInternet = Application.internetReachability != NetworkReachability.NotReachable;

        // The image now shown becomes the thumbnail.
        thumbnail = rawImage.texture;
        if (haInternet)//controlla collegamento a internet
        {
            yield return new WaitForSeconds(delay);

            if (eventoOnPlay != null)
                eventoOnPlay.Invoke();

            // Without an AudioSource the video plays silent and usaAudio is cleared.
            if (!audioSource)
            {
                usaAudio = false;
                videoPlayer.audioOutputMode = VideoAudioOutputMode.None;
            }
            else
                videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;

            videoPlayer.SetTargetAudioSource(0, audioSource);
            videoPlayer.enabled = true;
            videoPlayer.Play();
            // Gives the player 0.9 s to start before the placeholder fades to transparent over
            // 0.35 s and is hidden.
            yield return new WaitForSeconds(0.9f);//aspetto fin ce il video ce partito e censore il cambio
            if (rawImage != null)
                LorrariaTween.Alpha(rawImage, 0f, 0.35f).SetOnComplete(() => rawImage.gameObject.SetActive(false));
            if (callback != null)
                callback();
        }
        else
        {
            if (callback != null)
                callback();
            // With no network the callback still runs, then the whole object is hidden.
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        if (onStart)
        {
            // Before the first preparation, enabling the object shows the thumbnail again.
            if (thumbnail != null && rawImage && !inizializzato)
            {
                Texture thumbnailPrec = thumbnail;
                ApplicaThumbnail();
                thumbnail = thumbnailPrec;
            }
        }
    }
    void Reset()
    {
        videoPlayer = GetComponentInChildren<VideoPlayer>(true);
    }

    public void ApplicaThumbnail(Texture thumbnail = null)
    {
        // Uses the thumbnail field; alpha is forced to 1 because a previous play faded the image
        // to 0.
        if (this.thumbnail != null && rawImage != null)
        {
            rawImage.texture = this.thumbnail;
            Color colorePrec = rawImage.color;
            rawImage.color = new Color(colorePrec.r, colorePrec.g, colorePrec.b, 1.0f);
        }

        if (usaAudio == false)
        {
            videoPlayer.audioOutputMode = VideoAudioOutputMode.None;
        }
        else
            videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;

        // With a clip assigned, the player is disabled and its target texture cleared until
        // PlayVideo enables it again.
        if (videoPlayer.clip != null)
        {
            videoPlayer.SetTargetAudioSource(0, audioSource);
            videoPlayer.targetTexture = null;
            videoPlayer.enabled = false;
        }
    }
}
