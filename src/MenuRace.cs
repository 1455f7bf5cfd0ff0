/*
 * Opens the race menu. Start activates the menu and loads the first video link into the player
 * through the streaming component, hiding the animated poster meanwhile. The play button loads
 * race mode.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Video;

public class MenuRace : MenuInterfaccia
{
    public bool debug;
    [EnableIf("debug")]
    public GiornoDellaSettimana giorno;

    public Color coloreVideoPlayerIniziale;
    public Color coloreVideoPlayerFinale;

    public string[] linkVideo;

    [Header("Daily Reward")]
    public Modale modaleDailyReward;

    public TMP_Text scrittaTempo, scrittaGiorno;
    public BottoneRotondo bottoneLeaderboard;
    public VideoPlayer playerVideo;
    public VideoStreaming videoStreaming;
    public ApriLinkUrl bottoneLinkVideo;
    public Transizione posterAnimato;

    //-----------------------------------------------------------------------------------------
    //-----------------------------------------------------------------------------------------

    public override void Start()
    {
        gameObject.SetActive(true);

        CaricaVideo();
    }

    public void CaricaVideo()
    {
        posterAnimato.Scompari();

        // Only the first entry of linkVideo is used, so the array needs at least one element.
        videoStreaming.CaricaVideo(playerVideo, linkVideo[0]);
    }

    private void ApriPosterAnimato()
    {
        posterAnimato.gameObject.SetActive(true);

        // The scale is reset to one before the poster appears again.
        posterAnimato.transform.localScale = Vector3.one;

        posterAnimato.Appari();
    }

    //----------------------------------------------------
    //----------------------------------------------------

    public void PremiPulsantePlay()
    {
        // Race mode is loaded with its enum name as the level name.
        Controller.Instance.CaricaLivello(Modalita.Race.ToString(), Modalita.Race);
    }

}
