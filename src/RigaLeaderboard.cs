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
    /// Shows the translated name, and the translated description with its "%s" placeholders
    /// replaced by the player's score on this leaderboard once the game service answers; a
    /// template without "%s" is shown unchanged.
    /// </summary>
    public void Inizializza(DatiLeaderboard dati)
    {
        this.datiLeaderboard = dati;

        this.scrittaTitolo.text = datiLeaderboard.nome.GetStringaTradotta();

        string descrizioneTradotta = datiLeaderboard.descrizione.GetStringaTradotta();
        this.scrittaDescrizione.text = descrizioneTradotta.Replace("%s", "-");
        EasyMobileProManager.Instance.CaricaPunteggioLocale(datiLeaderboard.idLeaderboard, (idLeaderboard, punteggio) =>
        {
            if (punteggio != null && this.scrittaDescrizione != null)
                this.scrittaDescrizione.text = descrizioneTradotta.Replace("%s", punteggio.value.ToString());
        });
    }


    public void Premi()
    {
        EasyMobileProManager.Instance.MostraLeaderboard(datiLeaderboard.idLeaderboard);
    }
}
