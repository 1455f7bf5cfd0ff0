using UnityEngine;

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

    public void MostraAppCrossPromotion(int accensioniGiaFatte = 0)
    {
        //Controllo se il totale di avvii supera il limite necessario a mostrare la app cross promotion
        if (accensioniGiaFatte >= accensioniNecessarie)
        {
            //Scelgo un gioco a caso
            int randomica = UnityEngine.Random.Range(0, listaGiochi.Length);
            giocoDaPubblicizzare = listaGiochi[randomica];

            video.NuovoVideo(giocoDaPubblicizzare.video);
            scrittaNomeGioco.Aggiorna(giocoDaPubblicizzare.nomeGioco);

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

        if (GameManager.main.data.cpMostrate.Value.Length == 1)
            analytics.PostaEventoTestoBase("mostrata_" + giocoDaPubblicizzare.titolo);

        analytics.TerminaManualmente(true);

        Application.OpenURL(giocoDaPubblicizzare.linkPlayStore);
    }
}
