using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class RigaLeaderboard : MonoBehaviour
{
    public TMP_Text scrittaTitolo;
    public TMP_Text scrittaDescrizione;
    public Image immagine;

    private DatiLeaderboard datiLeaderboard;

    /// <summary>
    /// Each translated template has its "%s" placeholders replaced with the raw title or
    /// description; a template without "%s" is shown unchanged.
    /// </summary>
    public void Inizializza(DatiLeaderboard dati)
    {
        this.datiLeaderboard = dati;

        string titoloTradotto = SceneController.PrendiStringaTradotta(datiLeaderboard.titoloStringaTradotta);
        this.scrittaTitolo.text = titoloTradotto.Replace("%s", datiLeaderboard.titolo);

        string descrizioneTradotta = SceneController.PrendiStringaTradotta(datiLeaderboard.descrizioneStringaTradotta);
        this.scrittaDescrizione.text = descrizioneTradotta.Replace("%s", datiLeaderboard.descrizione);
    }


    public void Premi()
    {

    }
}
