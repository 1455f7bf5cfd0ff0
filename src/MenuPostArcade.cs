/*
 * Shows the end-of-run screen for arcade mode. Start reads the run's distance and the saved
 * record, then plays either the new-record or the your-best feedback. A new record goes through
 * the snapshot share screen, which brings in both bars once it is dismissed. Otherwise the revive
 * modal opens, and its buttons call ModaleCerto or ModaleNo. Accepting shows a rewarded ad; its
 * callback runs RinasciCoroutine, which hides the screen and sets the revive flag on the level
 * controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuPostArcade : MenuInterfaccia
{
    [Header("MenuPostArcade")]
    public TMP_Text scrittaPunteggio;
    public TMP_Text scrittaPunteggioRecord;
    public GameObject gruppoPunteggio;
    public PolaroidShare polaroid;
    public GameObject intercettatore;
    public Modale modaleRewardedAd;
    public DatiModale datiModaleRinasci;
    public StringaTradotta stringaModaleRinasciParteUno;
    public StringaTradotta stringaModaleRinasciParteDue;
    public Transizione bloccoNewRecord;
    public Transizione bloccoYourBest;
    public ParticleSystem particelleNewRecord;
    public AudioClip suonoNewRecord;
    public AudioClip suonoMeh;
    public Transizione gruppoInferiore;
    public Transizione gruppoSuperiore;

    ControllerLivello controllerLivello;

    //-----------------------------------------------------------------------------------------
    //-----------------------------------------------------------------------------------------

    public override void Start()
    {
        gameObject.SetActive(true);

        // The level controller is looked up by object name once and cached, so a later Start
        // reuses it.
        if (controllerLivello == null) controllerLivello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();

        // True when this run set a new arcade record; it picks both the feedback block and the
        // entry path below.
        bool risultatoPunteggio = controllerLivello.punteggioArcade;

        // The score of the run and the record the save now holds.
        scrittaPunteggio.text = "" + controllerLivello.risultatiArcade.metriPercorsi;
        scrittaPunteggioRecord.text = "" + Controller.Instance.salvataggio.recordArcade;

        if (risultatoPunteggio)
        {
            particelleNewRecord.Play();
            AudioManager.Instance.Play(suonoNewRecord);
            bloccoNewRecord.gameObject.SetActive(true);
            bloccoNewRecord.Appari();
        }
        else
        {
            AudioManager.Instance.Play(suonoMeh);
            bloccoYourBest.gameObject.SetActive(true);
            bloccoYourBest.Appari();
        }

        // Only one entry path runs: the snapshot path brings both bars in itself once it is
        // dismissed; otherwise the revive is offered first and the bars enter on a refusal.
        if (risultatoPunteggio) StartCoroutine(ApriPolaroid());

        else ApriModaleRinasci();
    }

    /// <summary>
    /// The lower bar enters first, and the upper one only after the lower has finished appearing,
    /// so the two never animate together.
    /// </summary>
    IEnumerator EntraFasciaCoroutine()
    {
        gruppoInferiore.Appari();
        yield return new WaitWhile(() => gruppoInferiore.isAppearing);

        gruppoSuperiore.Appari();
    }

    /// <summary>
    /// Any open snapshot is closed first; the modal is then opened and filled with the revive data.
    /// </summary>
    private void ApriModaleRinasci()
    {
        polaroid.Chiudi();

        modaleRewardedAd.Apri();

        modaleRewardedAd.ImpostaModale(datiModaleRinasci);
    }

    IEnumerator ApriPolaroid()
    {
        MusicManager.Instance.Stop();

        polaroid.Apri();

        // Polls every 0.2 s of real time, so the wait goes on even when the game's time scale is
        // zero.
        while (polaroid.mostraShare == actionPolaroid.aperta)
        {
            yield return new WaitForSecondsRealtime(0.2f);
        }

        polaroid.Chiudi();

        gruppoInferiore.Appari();

        gruppoSuperiore.Appari();
    }

    public void ModaleCerto()
    {
        modaleRewardedAd.Chiudi();

        // The revive does not start here; it runs only when the ad code calls
        // CallbackRewardedAdGuardato.
        Controller.Instance.ShowRewardedAd(CallbackRewardedAdGuardato);
    }

    void CallbackRewardedAdGuardato()
    {
        StartCoroutine(RinasciCoroutine());
    }

    IEnumerator RinasciCoroutine()
    {
        gruppoPunteggio.SetActive(false);

        gruppoSuperiore.Scompari();

        gruppoInferiore.Scompari();
        // Only the lower bar's exit is awaited, and the revive flag is set once it has finished.
        yield return new WaitWhile(() => gruppoInferiore.isDisappearing);

        controllerLivello.arcadeRinasci = true;

        // Score and bars are put back on, so the screen opens at the next fall as it did at the first.
        gruppoPunteggio.SetActive(true);

        gruppoInferiore.gameObject.SetActive(true);
        gruppoInferiore.Appari();

        gruppoSuperiore.gameObject.SetActive(true);
        gruppoSuperiore.Appari();
    }

    public void ModaleNo()
    {
        modaleRewardedAd.Chiudi();

        StartCoroutine(EntraFasciaCoroutine());
    }

    //-----------------------------------------------------------------------------------------
    //-----------------------------------------------------------------------------------------

    public void PulsanteReset()
    {
        // Reloads the current mode, passing its enum name as the level name; the isPlaying check
        // keeps this from running outside play mode.
        if (Application.isPlaying) Controller.Instance.CaricaLivello(Controller.Instance.modalita.ToString(), Controller.Instance.modalita);
    }

    public void PulsanteHome()
    {
        if (Application.isPlaying) Controller.Instance.CambiaScena(TipoMenu.StorySelection);
    }

    public void PulsanteShop()
    {
        // The shop is a menu of the menu scene: the scene is loaded, then the shop entered.
        Controller.Instance.CambiaScena(TipoMenu.StorySelection, TipoMenu.Shop);
    }
}
