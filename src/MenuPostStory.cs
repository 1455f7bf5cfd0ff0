/*
 * Shows the end-of-level screen for story mode. Start gets the earned stars from the level
 * controller and shows the diamond and the perfect label when all three were earned. When the game
 * moves on to a new level, the score block appears at full size, the stars light and the play
 * button shows. Otherwise the block starts shrunk, and either the snapshot share screen or the
 * bars come first. isEntrandoGif is set on the new-level path or by EntraGIF, and it makes
 * PusantePlay send the bars out before loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using EnhancedUI.EnhancedScroller;
using ParticleTrails;

public class MenuPostStory : MenuInterfaccia
{
    [Header("MenuPostStory")]
    public TMP_Text scrittaLivello;
    public GameObject intercettatore;
    public GameObject pulsantePlay;

    public Transizione gruppoInferiore;
    public Transizione gruppoSuperiore;

    public GameObject bloccoPunteggio;
    public Transform posizioneFinaleBloccoPunteggio;
    public PolaroidShare polaroid;

    public DatiToast toastModalitaSbloccata;
    public DatiSchedaCaroselloMain[] modalitaDaSbloccare;

    public IncavoStella[] incaviStelle;

    public GameObject diamante;
    public ParticleSystem particelleDiamante;
    public GameObject labelPerfetto;

    public AudioClip[] suoniStelleEntrate;
    public AudioClip suonoDiamanteEntrato;
    public AudioClip suonoDiamantePosizionato;
    public AudioClip suonoPartyHorn;

    /// <summary>
    /// The attribute names AccendiStelleProva as the method this inspector field triggers in play
    /// mode.
    /// </summary>
    [EnableInPlayMode]
    [ButtonInspector("AccendiStelleProva", "Debug Stelle", null)]
    [SerializeField]
    bool inspector_bottone_28;

    [EnableInPlayMode]
    [ButtonInspector("AccendiToastModalitaProva", "Debug Toast Modalita", null)]
    [SerializeField]
    bool inspector_bottone_281;

    /// <summary>
    /// Set in Start from the level controller; AccendiStelleCoroutine indexes incaviStelle with it,
    /// so that array needs at least this many entries.
    /// </summary>
    int stelleOttenute;

    bool isEntrandoGif;

    ControllerLivello controllerLivello;

    //-----------------------------------------------------------------------------------------
    //-----------------------------------------------------------------------------------------

    private void AccendiStelleProva()
    {
        StartCoroutine(AccendiStelleCoroutine());
    }

    IEnumerator AccendiStelleCoroutine()
    {
        // Lights one socket per star earned, 0.24 s apart.
        for (int i = 0; i < stelleOttenute; i++)
        {
            if (i > 0) yield return new WaitForSecondsRealtime(0.24f);

            // With three stars, sockets 0, 1 and 2 light at 0, 0.24 and 0.48 s of real time.
            incaviStelle[i].Accendi();
        }
    }

    public override void Start()
    {
        gameObject.SetActive(true);

        if (controllerLivello == null) controllerLivello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();


        bool isStoryNuovo = false;

        stelleOttenute = controllerLivello.TrovaStelleStory();

        if (stelleOttenute == 3)
        {
            diamante.SetActive(true);

            labelPerfetto.SetActive(true);
        }

        Debug.Log("Stelle Ottenute Story-------------" + stelleOttenute);

        if (controllerLivello.passaAStoryProssimoLivello)
        {
            // The new-level path is taken only when the controller both moves on to the next story
            // level and reports that level as new.
            isStoryNuovo = controllerLivello.livelloNuovo;

            // Music resumes only when the game moves on to a level that is not new.
            if (!isStoryNuovo) MusicManager.Instance.Riprendi();
        }

        if (!isStoryNuovo)
        {
            // On this path the score block starts at one hundredth of its size.
            bloccoPunteggio.transform.localScale = Vector3.one * 0.01f;

            bool risultatoPunteggio = controllerLivello.punteggioStory;

            if (risultatoPunteggio) StartCoroutine(ApriPolaroid());

            else
            {
                intercettatore.SetActive(false);

                particelleDiamante.Stop();

                gruppoInferiore.Appari();

                gruppoSuperiore.Appari();

                // Stars are lit only when at least one was earned.
                if (stelleOttenute > 0) StartCoroutine(AccendiStelleCoroutine());
            }
        }
        else
        {
            bloccoPunteggio.transform.localScale = Vector3.one;

            diamante.SetActive(false);

            isEntrandoGif = true;

            // On this path the stars are lit even when none were earned, in which case the loop
            // does nothing.
            StartCoroutine(AccendiStelleCoroutine());

            bloccoPunteggio.transform.localScale = Vector3.one;


            pulsantePlay.SetActive(true);
        }
    }

    IEnumerator ApriPolaroid()
    {
        yield return new WaitForSecondsRealtime(1f);

        polaroid.Apri();

        while (polaroid.mostraShare == actionPolaroid.aperta)
        {
            yield return new WaitForSecondsRealtime(0.2f);
        }

        polaroid.Chiudi();

        intercettatore.SetActive(false);

        particelleDiamante.Stop();

        gruppoInferiore.Appari();

        gruppoSuperiore.Appari();
    }

    //-----------------------------------------------------------------------------------------
    //-----------------------------------------------------------------------------------------

    public void EntraGIF()
    {
        StartCoroutine(EntraGIFCoroutine());
    }

    IEnumerator EntraGIFCoroutine()
    {
        labelPerfetto.SetActive(false);

        diamante.SetActive(false);

        isEntrandoGif = true;

        pulsantePlay.SetActive(true);

        // The bars enter 0.4 s after the play button is shown.
        yield return new WaitForSecondsRealtime(0.4f);

        intercettatore.SetActive(false);

        particelleDiamante.Stop();

        gruppoInferiore.Appari();

        gruppoSuperiore.Appari();
    }

    //-----------------------------------------------------------------------------------------
    //-----------------------------------------------------------------------------------------

    public void PusantePlay()
    {
        // When the bars were brought in by the new-level path or by EntraGIF, they leave before
        // the next level is loaded.
        if (isEntrandoGif)
        {
            gruppoInferiore.Scompari();

            gruppoSuperiore.Scompari();
        }

        // Goes on to the story level the save has unlocked next.
        Controller.Instance.CaricaLivelloInRam(Controller.Instance.listaLivelli[Controller.Instance.salvataggio.PrendiLivelloDaGiocare() - 1].name);

        intercettatore.SetActive(true);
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
