/*
 * Decides at startup whether to show a cross-promotion panel by comparing the saved launch count
 * with accensioniNecessarie. When it does, it fills the panel with the video and title of a
 * randomly chosen game. The button handlers then either hide the panel or record the click and
 * open that game's link, so they rely on giocoDaPubblicizzare having been set by the last display.
 */
using UnityEngine;
using UnityEngine.Video;

public class CrossPromotion : MonoBehaviour
{
    [Header("Imposta dopo quante aperture dell'app comparire")]
    [Tooltip("")]
    public int accensioniNecessarie;
    [Reordable]
    public GiocoMoreGames[] listaGiochi;
    [Header("Riferimento alla UI")]
    public GameObject interfaccia;
    [Tooltip("")]
    public VideoStreaming video;
    [Tooltip("")]
    public Scritta scrittaNomeGioco;

    [ReadOnly]
    [SerializeField]
    public GiocoMoreGames giocoDaPubblicizzare;

    public void Init()
    {
        MostraAppCrossPromotion(Controller.Instance.salvataggio.accensioniTotaliUtente);
    }

    public void MostraAppCrossPromotion(int accensioniGiaFatte = 0)
    {
        //Controllo se il totale di avvii supera il limite necessario a mostrare la app cross promotion
        if (accensioniGiaFatte >= accensioniNecessarie)
        {
            //Scelgo un gioco a caso
            int indiceGioco = UnityEngine.Random.Range(0, listaGiochi.Length);
            // Range with int bounds excludes the upper one, so the index picked above always lies
            // between 0 and Length - 1.
            giocoDaPubblicizzare = listaGiochi[indiceGioco];

            video.videoPlayer.clip = giocoDaPubblicizzare.videoClip;
            video.videoPlayer.url = giocoDaPubblicizzare.urlVideoClip;
            // A clip set on the game takes priority, and the URL source is used only when
            // videoClip is null.
            video.videoPlayer.source = giocoDaPubblicizzare.videoClip != null ? VideoSource.VideoClip : VideoSource.Url;
            video.Play();
            scrittaNomeGioco.SetText(giocoDaPubblicizzare.titoloGioco);

            interfaccia.SetActive(true);
        }
        else
        {
            interfaccia.SetActive(false);
        }
    }

    public void BottoneNonMiInteressaPremuto()
    {
        interfaccia.SetActive(false);
    }

    public void BottoneGuardaAppPremuto()
    {
        Analytics analytics;
        analytics = new Analytics("crossPromotion");

        // The event is posted only the first time for each game, because the key is set to 1 right
        // after and stays in PlayerPrefs.
        if (PlayerPrefs.GetInt(giocoDaPubblicizzare.chiavePlayerPrefs, 0) == 0)
            analytics.PostaEventoTestoBase("mostrata_" + giocoDaPubblicizzare.titoloGioco);
        PlayerPrefs.SetInt(giocoDaPubblicizzare.chiavePlayerPrefs, 1);

        analytics.TerminaManualmente(true);

        Application.OpenURL(giocoDaPubblicizzare.linkAndroid);
    }
}
