/*
 * Shows the end-of-race screen. Start prints the time just run and, unless a test time is set in
 * tempoDiProva, asks the level controller whether that time is a record. A record opens the
 * snapshot share screen first and then calls EntraFasciaCoroutine; otherwise that coroutine runs
 * at once. EntraFasciaCoroutine brings in the bars and the score. Then, 0.4 s later, it plays the
 * record or your-best feedback and clears partitaIniziata on the level controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MenuPostRace : MenuInterfaccia
{
    [Header("MenuPostRace")]
    public TMP_Text scrittaTempo;
    public TMP_Text labelUnitaDiMisura;
    public GameObject intercettatore;
    public StringaTradotta stringaMinuti;
    public StringaTradotta stringaSecondi;

    public BottoneRotondo bottoneLeaderboard;

    public Transizione gruppoInferiore;
    public Transizione gruppoSuperiore;
    public Transizione gruppoPunteggio;

    public PolaroidShare polaroid;

    [Header("Record")]
    public ParticleSystem particelleNewRecord;
    public GameObject bloccoNewRecord;
    public AudioClip suonoNewRecord;
    [Header("Tempo Migliore")]
    public TMP_Text scrittaTempoMigliore;
    public GameObject bloccoYourBest;
    public AudioClip suonoMeh;

    [Header("Timer di Prova")]
    public int tempoDiProva;

    ControllerLivello controllerLivello;
    RisultatiRace risultatiRace;

    //-----------------------------------------------------------------------------------------
    //-----------------------------------------------------------------------------------------

    public override void Start()
    {
        gameObject.SetActive(true);

        if (controllerLivello == null) controllerLivello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();

        // Taken from the level controller on the first Start and reused afterwards.
        if (risultatiRace == null) risultatiRace = controllerLivello.risultatiRace;

        // The time of the race just run.
        scrittaTempo.text = risultatiRace.tempoOttenuto.ConvertiInStringaRecordCorsa();

        if (tempoDiProva > 0) bloccoNewRecord.SetActive(true);

        else
        {
            // TempoFinitaRace is called here and again in EntraFasciaCoroutine, and each call's
            // result picks a branch on its own.
            bool risultatoRecord = controllerLivello.TempoFinitaRace();

            if (risultatoRecord)
            {
                StartCoroutine(ApriPolaroid());

                // The best-time text is set in both branches from recordAttuale, after the record
                // check has run.
                scrittaTempoMigliore.text = controllerLivello.risultatiRace.recordAttuale.ConvertiInStringaRecordCorsa();
            }

            else
            {
                scrittaTempoMigliore.text = controllerLivello.risultatiRace.recordAttuale.ConvertiInStringaRecordCorsa();

                StartCoroutine(EntraFasciaCoroutine());
            }
        }    

    }

    IEnumerator ApriPolaroid()
    {
        // A 0.6 s real-time pause comes before the snapshot opens; after that, the loop checks its
        // state every frame.
        yield return new WaitForSecondsRealtime(0.6f);

        polaroid.Apri();

        while (polaroid.mostraShare == actionPolaroid.aperta)
        {
            yield return null;
        }

        polaroid.Chiudi();

        StartCoroutine(EntraFasciaCoroutine());
    }

    IEnumerator EntraFasciaCoroutine()
    {
        // Both blocks are hidden first, so that only the one picked below reappears after the bars
        // enter.
        bloccoNewRecord.SetActive(false);
        bloccoYourBest.SetActive(false);

        gruppoInferiore.Appari();

        gruppoSuperiore.Appari();

        gruppoPunteggio.Appari();

        yield return new WaitForSecondsRealtime(0.4f);

        if (tempoDiProva > 0)
        {
            // Stopping before playing restarts the particles from the beginning, even if they are
            // still emitting.
            particelleNewRecord.Stop();

            particelleNewRecord.Play();

            AudioManager.Instance.Play(suonoNewRecord, 1, 0, 0.6f);
        }

        else
        {
            bool risultatoRecord = controllerLivello.TempoFinitaRace();

            if (risultatoRecord)
            {
                particelleNewRecord.Stop();

                particelleNewRecord.Play();

                AudioManager.Instance.Play(suonoNewRecord, 1, 0, 0.6f);

                yield return new WaitForSecondsRealtime(0.5f);

                // The race clock stops 0.5 s after the effect on both branches, once the feedback
                // has begun.
                controllerLivello.partitaIniziata = false;

                bloccoNewRecord.SetActive(true);
            }

            else
            {
                AudioManager.Instance.Play(suonoMeh, 1, 0, 0.6f);

                bloccoYourBest.SetActive(true);

                yield return new WaitForSecondsRealtime(0.5f);

                controllerLivello.partitaIniziata = false;

                // Keeps the new-record block hidden in the your-best case.
                bloccoNewRecord.SetActive(false);
            }
        }
    }

    //-----------------------------------------------------------------------------------------
    //-----------------------------------------------------------------------------------------

    public void PulsanteReset()
    {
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
