using UnityEngine;
using UnityEngine.UI;

public class BottoneRotondo : MonoBehaviour
{
    public GameObject badge;

    /// <summary>
    /// Chooses the role; idLeaderboard matters only for Leaderboard buttons.
    /// </summary>
    public TipoBottone tipoBottone;

    public bool inspector_header;
    public string idLeaderboard;
    public Modalita modalita;
    public Modale modale;
    /// <summary>
    /// Shown when the daily reward cannot be claimed yet.
    /// </summary>
    public GameObject scrittaComeBackTomorrow;
    public Image sfondo;
    public Image diamante;
    /// <summary>
    /// Grayed colours take the place of the normal ones while the button is disabled.
    /// </summary>
    public Color coloreSfondoGrayed;
    public Color coloreDiamanteGrayed;

    private void OnEnable()
    {
        if (tipoBottone == TipoBottone.DailyReward) AggiornaDailyReward();
    }

    /// <summary>
    /// The tap of a daily reward button: the mode's diamond is claimed while it waits, so only once a day.
    /// </summary>
    public void RitiraDailyReward()
    {
        if (StatoModalita() == StatoDailyReward.DaRitirareDiamante) DailyRewardManager.Instance.RitiraDiamanteDailyReward(modalita);
        AggiornaDailyReward();
    }

    /// <summary>
    /// The badge while the mode's diamond waits to be claimed, "come back tomorrow" once it is claimed today.
    /// </summary>
    private void AggiornaDailyReward()
    {
        badge.SetActive(StatoModalita() == StatoDailyReward.DaRitirareDiamante);
        scrittaComeBackTomorrow.SetActive(StatoModalita() == StatoDailyReward.Completata);
    }

    private StatoDailyReward StatoModalita()
    {
        ProgressoDailyReward progresso = Controller.Instance.salvataggio.dailyReward;
        return modalita.IsStory() ? progresso.story : modalita.IsArcade() ? progresso.arcade : progresso.race;
    }

    public enum TipoBottone
    {
        /// <summary>
        /// Values are saved by number in scenes, so keep them fixed.
        /// </summary>
        Achievement = 0,
        Leaderboard = 1,
        Personalizzato = 2,
        DailyReward = 3,
        Shop = 4,
    }
}
