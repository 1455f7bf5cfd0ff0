/*
 * Drives the in-game overlay each frame from the player reached through controllerLivello. It
 * shows the combo count, bar and group position, the rage label and particles, and the top group
 * after idle time. Only the emission module and the idle timer carry over between frames.
 */
using TMPro;
using UnityEngine;

public class Interfaccia : MonoBehaviour
{
    public float sogliaTempoIdlePulsanteHome;
    public float emissioneMinimaParticelleRageMode;
    public float emissioneMassimaParticelleRageMode;

    public GameObject bloccoGioco;
    public GameObject bloccoPostGioco;
    public ControllerLivello controllerLivello;
    public Transizione gruppoCombo;
    public Shaker shakerCombo;
    public Transform posizioneComboChiusa;
    public Transform posizioneComboAperta;
    public TMP_Text scrittaCombo;
    public Transform labelCombo;
    public Transizione labelComboTransizione;
    public Transform labelRage;
    public RectTransform barraCombo;
    public Transizione faderMorte;
    public Transizione faderVinto;
    public Transizione faderIniziale;
    public ParticleSystem particelleCombo;
    public ParticleSystem particelleRageMode;
    public ParticleSystem particelleEntraRageMode;

    public Transform gruppoInAlto;

    private bool inizializzato;
    private ParticleSystem.EmissionModule moduloEmissioneParticelleRage;

    [SerializeField]
    private bool inspector_bottone_17;

    private float timerIdle;

    private void Update()
    {
        Giocatore giocatore = controllerLivello.giocatore;

        // The emission module is taken once, on the first Update, so its rate can be set every
        // frame below.
        if (!inizializzato)
        {
            moduloEmissioneParticelleRage = particelleRageMode.emission;
            inizializzato = true;
        }

        // Combo: numero, barra verso la rage mode e gruppo aperto finché la combo è in corso.
        scrittaCombo.text = giocatore.combo.ToString();
        // Width is combo over the rage threshold, clamped to 0..1: 5 of 10 gives half, 15 of 10
        // stays full.
        barraCombo.localScale = new Vector3(Mathf.Clamp01(giocatore.combo / (float)giocatore.comboNecessariePerRageMode), 1f, 1f);
        gruppoCombo.transform.position = giocatore.isCombo ? posizioneComboAperta.position : posizioneComboChiusa.position;

        // Rage: etichetta e particelle, l'emissione cresce con il ritmo.
        labelRage.gameObject.SetActive(giocatore.isRageMode);

        // The entry burst plays only on the frame rage starts, while the rage particles are still
        // stopped.
        if (giocatore.isRageMode && !particelleRageMode.isPlaying)
        {
            particelleEntraRageMode.Play();
            particelleRageMode.Play();
        }
        else if (!giocatore.isRageMode && particelleRageMode.isPlaying)
            particelleRageMode.Stop();

        // Lerp clamps ritmo / 100, so a ritmo of 50 gives the midpoint between minimum and maximum
        // emission.
        moduloEmissioneParticelleRage.rateOverTime = Mathf.Lerp(emissioneMinimaParticelleRageMode, emissioneMassimaParticelleRageMode, giocatore.ritmo / 100f);

        // Il tasto home si sveglia dopo sogliaTempoIdlePulsanteHome secondi senza toccare.
        timerIdle = giocatore.canTap ? timerIdle + Time.deltaTime : 0f;
        // The timer resets whenever canTap is false, so the group hides again at once.
        gruppoInAlto.gameObject.SetActive(timerIdle >= sogliaTempoIdlePulsanteHome);
    }
}
