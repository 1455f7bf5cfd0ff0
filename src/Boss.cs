using UnityEngine;
using Lean.Touch;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using System;

/// <summary>
/// Holds the min/max pairs for each boss parameter; CalcolaLimiti turns a difficulty value into the
/// values actually used.
/// </summary>
[Serializable]
public class ParametriDifficoltaBoss
{
    [ReadOnly]
    [Header(@"Valori attualmente in uso")]
    public float tempoTappo;

    /// <summary>
    /// x is the value at difficulty 0 and y at difficulty 1; here the time shrinks from 0.3 to 0 as
    /// difficulty rises.
    /// </summary>
    public Vector2 limitiTempoTappo = new Vector2(0.3f, 0.0f);

    [ReadOnly]
    [Header(@"Valori attualmente in uso")]
    public float tempoProiettile;
    public Vector2 limitiTempoProiettile = new Vector2(.75f, .41f);

    [ReadOnly]
    [Header(@"Valori attualmente in uso")]
    public float intervalloSpariConsecutivi;
    public Vector2 limitiIntervalloSpariConsecutivi;

    [ReadOnly]
    [Header(@"Valori attualmente in uso")]
    public int vitaMano;
    public Vector2Int limitiVitaMano;

    [ReadOnly]
    [Header(@"Valori attualmente in uso")]
    public float intervalloTraAzioni;
    public Vector2 limitiIntervalloTraAzioni;

    public PercentualiAzioni percentualiAzioniDaCompiere;
    public PercentualiAzioni percentualiNumeroProiettiliDaSparare;

    /// <summary>
    /// Mathf.Lerp clamps difficolta to 0..1, so values outside that range give the end values. With
    /// limits (0.75, 0.41) and difficulty 0.5, tempoProiettile is 0.58.
    /// </summary>
    public void CalcolaLimiti(float difficolta)
    {
        tempoTappo = Mathf.Lerp(limitiTempoTappo.x, limitiTempoTappo.y, difficolta);
        tempoProiettile = Mathf.Lerp(limitiTempoProiettile.x, limitiTempoProiettile.y, difficolta);
        intervalloSpariConsecutivi = Mathf.Lerp(limitiIntervalloSpariConsecutivi.x, limitiIntervalloSpariConsecutivi.y, difficolta);
        // Hand health is rounded to the nearest integer: limits (3, 8) at difficulty 0.5 give 5.5,
        // which rounds to 6.
        vitaMano = Mathf.RoundToInt(Mathf.Lerp(limitiVitaMano.x, limitiVitaMano.y, difficolta));
        intervalloTraAzioni = Mathf.Lerp(limitiIntervalloTraAzioni.x, limitiIntervalloTraAzioni.y, difficolta);
    }

    [Serializable]
    public class ValoreScalabile
    {
        public string nome;
        public float limiteInferiore;
        public float limiteSuperiore;

        /// <summary>
        /// Returns 1 when the parameter lies in [limiteInferiore, limiteSuperiore), otherwise 0. An
        /// upper limit of exactly 0 means there is no upper bound.
        /// </summary>
        public float Calcola(float parametro)
        {
            return (parametro >= limiteInferiore && (parametro < limiteSuperiore || limiteSuperiore == 0)) ? 1 : 0;
        }
    }

    [Serializable]
    public class PercentualiAzioni
    {
        public ValoreScalabile[] limitiPercentuali;

        /// <summary>
        /// Returns one 0/1 flag per range, in the same order as limitiPercentuali. Ranges that
        /// overlap can yield more than one 1. An empty array gives an empty result.
        /// </summary>
        public float[] Calcola(float parametro)
        {
            float[] percentuali = new float[limitiPercentuali.Length];
            for (int i = 0; i < limitiPercentuali.Length; i++)
            {
                percentuali[i] = limitiPercentuali[i].Calcola(parametro);
            }
            return percentuali;
        }
    }
}

public class Boss : MonoBehaviour
{
    public bool isTutorial;
    public bool CPU;

    [ReadOnly]
    public int colpiRicevuti = 0;

    /// <summary>
    /// Changing this in the inspector recomputes the parameters through AggiornaDifficolta.
    /// </summary>
    [RangeStackable(0, 1, unit = " /1")] [OnValueChanged("AggiornaDifficolta")]
    public float difficolta;

    public ManoBoss manoDestra;

    [ReadOnly]
    public ManoBoss manoSinistra;

    public ParametriDifficoltaBoss parametriDifficolta;

    [ReadOnly]
    public ControllerLivello controllerLivello;

    public Transform spawnDestra;
    public Transform spawnSinistra;
    public Skin skin;

    [Header("Tutorial")]
    public Tutorial tutorial;
    public DatiTutorial tutorialBreakEnergySphere;
    public DatiTutorial tutorialDontTap;

    [ReadOnly]
    public bool isFermo;
    [ReadOnly]
    public bool tempoScadutoManoDestra;
    [ReadOnly]
    public bool tempoScadutoManoSinistra;

    private bool isAzioneInCorso = false;

    /// <summary>
    /// The boss enters when the level's match starts.
    /// </summary>
    private IEnumerator Start()
    {
        ControllerLivello controllerLivello = FindObjectOfType<ControllerLivello>();
        yield return new WaitUntil(() => controllerLivello.partitaIniziata);
        Inizializza(controllerLivello);
        Entra();
    }

    public void Inizializza(ControllerLivello controllerLivello)
    {
        this.controllerLivello = controllerLivello;
        ImpostaDifficolta(difficolta);

        manoDestra.Inizializza(this, controllerLivello.giocatore.manoDestra, Direzione.Right);
        manoSinistra.Inizializza(this, controllerLivello.giocatore.manoSinistra, Direzione.Left);
        // The player fights the boss with the rocket launchers on his wrist watches.
        controllerLivello.giocatore.controllerLanciaRazzi.Inizializza(controllerLivello.giocatore);
    }

    /// <summary>
    /// Coroutines cannot start on an inactive object, so the entrance is skipped when the boss is
    /// disabled.
    /// </summary>
    public void Entra(float delay = 1)
    {
        if(gameObject.activeInHierarchy)
            StartCoroutine(EntraCoroutine(delay));
    }

    private IEnumerator EntraCoroutine(float delay = 1)
    {
        yield return new WaitForSeconds(delay);
        manoDestra.Entra();
        manoSinistra.Entra();
        // Driven by the game, each hand starts choosing its actions.
        if (CPU)
        {
            manoDestra.IniziaCPU();
            manoSinistra.IniziaCPU();
        }
    }

    /// <summary>
    /// A meteor that lands kills the player only while the match is on: a dead or respawning player is
    /// not killed again.
    /// </summary>
    public void ColpisciGiocatoreConProiettile(Direzione direzione)
    {
        if (controllerLivello.partitaIniziata)
            controllerLivello.giocatore.Muori(TipoMorte.Esploso);
    }
    
    public void AggiornaDifficolta()
    {
        ImpostaDifficolta(difficolta);
    }

    public void ImpostaDifficolta(float difficolta)
    {
        parametriDifficolta.CalcolaLimiti(difficolta);
    }

    /// <summary>
    /// The boss stands still while the tutorial shows, until the player closes it.
    /// </summary>
    private IEnumerator TutorialBreakEnergySphere()
    {
        isFermo = true;
        tutorial.Appari(tutorialBreakEnergySphere);
        yield return new WaitUntil(() => tutorial.canvasGroup.alpha == 0f);
        isFermo = false;
    }

    private IEnumerator TutorialDontTap()
    {
        isFermo = true;
        tutorial.Appari(tutorialDontTap);
        yield return new WaitUntil(() => tutorial.canvasGroup.alpha == 0f);
        isFermo = false;
    }

    public void ManoColpita(ManoBoss mano)
    {
        colpiRicevuti++;
        if (isTutorial)
        {
            // In the tutorial a hit always makes a hand explode. The one chosen is the one whose
            // side differs from the hit hand, and the hit hand's side sets the explosion
            // direction.
            if(mano.direzione != manoDestra.direzione)
                manoDestra.Esplodi(mano.direzione);
            else
                manoSinistra.Esplodi(mano.direzione);
            return;
        }

        // Outside the tutorial each hit pauses the boss and shows the energy-sphere tutorial until
        // the player closes it.
        StartCoroutine(TutorialBreakEnergySphere());
    }

    /// <summary>
    /// With both hands dead the player wins; otherwise the don't-tap tutorial shows.
    /// </summary>
    public void ManoMorta()
    {
        if (manoDestra.isMorto && manoSinistra.isMorto)
            controllerLivello.Vittoria();
        else
            StartCoroutine(TutorialDontTap());
        // Resets the hit count so the tutorial threshold is counted again from zero.
        colpiRicevuti = 0;
    }
}
