/*
 * Runs the player's two hands: it turns touch gestures into climbing moves and tracks rhythm,
 * combo, rage mode, rocket-launcher mode, death and respawn. Inizializza creates the hands, and
 * Update uses both of them every frame after that. Each move checks canTap and locks it, then
 * hands the motion to the lower or upper hand. The hands report back through PioloPreso, which
 * unlocks taps and adds rhythm. A tap that arrives while taps are locked is queued, and
 * CoroutinePostSalto runs it after a jump. MorteCoroutine records each hand's height at death, the
 * hand-picking methods use those heights, and RinasciCoroutine clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.NiceVibrations;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public partial class Giocatore : MonoBehaviour
{
    public int vite;

    /// <summary>
    /// Smoothed rhythm, from 0 to 100. Update eases it toward ritmoRaw, and the combo and rage
    /// bonuses are computed as fractions of it.
    /// </summary>
    [Range(0, 100)]
    public float ritmo;

    /// <summary>
    /// Unsmoothed rhythm. The bonuses add to it, Update clamps it to 0..100 and then lets it decay.
    /// </summary>
    public float ritmoRaw;
    /// <summary>
    /// Per-second factor for the Lerp that Update uses to move ritmo toward ritmoRaw.
    /// </summary>
    public float velocitaLerpRitmo;
    /// <summary>
    /// How many rhythm points per second ritmoRaw loses in Update.
    /// </summary>
    public float velocitaAzzeramentoRitmo;

    /// <summary>
    /// Length of the current grab streak. While rage mode is on, Update holds it at
    /// comboNecessariePerRageMode.
    /// </summary>
    [ReadOnly] public int combo;
    [ReadOnly] public int punteggioTotale;

    [Tooltip("Tempo massimo tra due prese per continuare la combo")]
    public float sogliaTempoCombo;

    /// <summary>
    /// While true, Update does not end a combo when timerCombo runs out.
    /// </summary>
    public bool timerComboBloccato;
    public float modificatoreAzzeramentoCombo;

    [Header("Stato")]
    [ReadOnly] public StatoGiocatore stato;

    [ReadOnly] public bool isMorto;
    /// <summary>
    /// Gate for every move. Each move clears it when it starts; PioloPreso,
    /// EsciDaModalitaLanciarazzi and InterrompiRageMode's restore path give it back as shown below.
    /// </summary>
    public bool canTap;
    public ImpostazioniMano impostazioniMano;
    public float sogliaSwipeVerticale;
    public float sogliaSwipeOrizzontale;
    /// <summary>
    /// Update sets this once the player's centre reaches the launcher's height and the launcher is
    /// not equipped yet. The next Sali (or Salta, which routes through Sali) then equips the
    /// launcher.
    /// </summary>
    [ReadOnly] public bool modalitaLanciaRazzi;
    /// <summary>
    /// Flags that enable each move. saliAttivo also selects how BaricentroMani, InclinazioneMani
    /// and PioloPreso behave.
    /// </summary>
    public DatiMosseConsentite mosseConsentite;

    [EnableInPlayMode]
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_90;

    /// <summary>
    /// Minimum wait after a jump before CoroutinePostSalto may run a queued tap.
    /// </summary>
    public float tempoCantTapDopoUnSalto;

    [Header("Move stats")]
    public float potenzaSmoothVelocita;

    /// <summary>
    /// Update forces this to 30 whenever it is zero or negative.
    /// </summary>
    public float velocitaMassima;
    /// <summary>
    /// Speed of centro in units per second, measured against its position in the previous frame.
    /// </summary>
    [ReadOnly] public float velocita;

    [Header("Input")]
    public float tempoCodaInput;

    [ReadOnly] public TipoComandoInput comandoInCoda = TipoComandoInput.Nessuno;
    [SerializeField][ReadOnly] private float timerCodaInput;

    [Header("Rage mode")]
    [ReadOnly] public bool isRageMode;
    /// <summary>
    /// Combo length at which AumentaCombo switches to rage mode.
    /// </summary>
    public int comboNecessariePerRageMode;
    public float emissioneMassimaParticelleRageMode;

    [Header("Prefab")]
    public GameObject prefabMano;

    public ControllerLivello controllerLivello;
    public ControllerCamera controllerCamera;
    public ControllerLanciaRazzi controllerLanciaRazzi;
    [ReadOnly] public VibrationManager vibrationManager;

    [Tooltip("Punto centrale del giocatore")]
    public Transform centro;

    /// <summary>
    /// Created and wired in Inizializza; every other method assumes both hands exist.
    /// </summary>
    [HideInInspector] public Mano manoSinistra;
    [HideInInspector] public Mano manoDestra;

    [Header("Suono")]
    public AudioSource audioSourceRageMode;

    public AudioClip suonoCombo;
    public AudioClip suonoComboCompletata;
    public AudioClip suonoComboInterrotta;
    public AudioClip suonoVittoria;
    public AudioClip suonoVittoriaFuocoArtificiale;
    public AudioClip suonoEsplosione;
    public AudioClip suonoRinascita;
    public AudioClip suonoEntraRageMode;
    public AudioClip suonoInterrompiRageMode;
    public float pitchMassimoSuonoCombo;

    [Header("Sfumature rosse")]
    public VolumeShaker volumeShakerIncandescente;

    [Header("Animazioni particelle")]
    [Tooltip("Dopo quanti step di combo va al massimo")]
    public int comboMassimaShake;

    public ParticleSystem particelleRageMode;

    public ParticleSystem particelleCaduta;
    public ParticleSystem particelleVittoria;
    public ParticleSystem particelleRinascita;

    public Vector2 particelleCadutaMappingVelocita;

    private ParticleSystem.EmissionModule moduloEmissioneParticelleCaduta;

    [Space(5)]
    public ParticleSystem particelleEsplosione;

    public ParticleSystem particelleSalita;

    public Vector2 particelleSalitaMappingVelocita;

    private ParticleSystem.EmissionModule moduloEmissioneParticelleSalita;

    /// <summary>
    /// centro's position from the previous frame, used by Update to compute velocita.
    /// </summary>
    private Vector3 posizioneOldFrame;

    [ReadOnly] public bool isEligibleCombo;
    [ReadOnly] public bool isCombo;
    [ReadOnly] public int comboCompletate;
    [ReadOnly] public int comboInterrotte;

    [ReadOnly] public bool lanciarazziEquipaggiato;

    /// <summary>
    /// Counts down in Update. AumentaCombo sets it back to sogliaTempoCombo, and the combo ends
    /// when it reaches zero.
    /// </summary>
    private float timerCombo;

    [HideInInspector] public bool vinto;

    /// <summary>
    /// Highlight value sent to both hand graphics every frame; together with the field below it
    /// forms a Lerp that carries over between frames.
    /// </summary>
    private float valoreManoEvidenziata;
    private float valoreManoEvidenziataOld;

    /// <summary>
    /// The pending post-jump wait. Every new move stops it, so at most one wait is running at a
    /// time.
    /// </summary>
    private Coroutine coroutinePostSalto;

    [HideInInspector] public Vector3 posizioneAttuale;

    public bool debugLog;

    /// <summary>
    /// NaN means no death has been recorded. Mathf.Approximately against NaN is false, so until
    /// then the snap checks in PrendiManoPiuInAlto/InBasso never pick a hand.
    /// </summary>
    private float posizioneMorteSinistra = float.NaN;
    private float posizioneMorteDestra = float.NaN;

    [Space]
    public Skin skinDestra;

    public Skin skinSinistra;

    /// <summary>
    /// Registers this player with the PowerupManager singleton and caches the VibrationManager
    /// instance for the moves.
    /// </summary>
    private void Awake()
    {
        PowerupManager.Instance.giocatore = this;

        vibrationManager = VibrationManager.Instance;
    }

    public IEnumerator Inizializza()
    {
        // The hands are made from the (inactive) prefab and activated once both know the player,
        // because each one looks up the other in its Awake.
        manoSinistra = Instantiate(prefabMano, transform).GetComponent<Mano>();
        manoDestra = Instantiate(prefabMano, transform).GetComponent<Mano>();
        manoSinistra.tipoMano = TipoMano.Sinistra;
        manoDestra.tipoMano = TipoMano.Destra;
        manoSinistra.giocatore = this;
        manoDestra.giocatore = this;
        manoSinistra.transform.position = controllerLivello.posizioneSpawnMani;
        // The right hand starts one rung (Costanti.distanzaPioliY) away from the left on Y.
        // RinasciCoroutine uses the same layout.
        manoDestra.transform.position = controllerLivello.posizioneSpawnMani + new Vector3(0, Costanti.distanzaPioliY, 0);
        manoSinistra.gameObject.SetActive(true);
        manoDestra.gameObject.SetActive(true);

        // Waits one frame so both hands finish loading before their setup.
        yield return null;

        manoSinistra.Inizializza(impostazioniMano, skinSinistra);
        posizioneAttuale = centro.position;

        manoDestra.Inizializza(impostazioniMano, skinDestra);
    }

    /// <summary>
    /// With snap, if one hand is still at the height recorded when the player died, the other hand
    /// is returned. Otherwise the left hand is asked whether it is the upper one. Returns null
    /// until both hands report that they are initialized.
    /// </summary>
    public Mano PrendiManoPiuInAlto(bool snap = true)
    {
        // manoInAlto stays null unless the snap check below picks a hand, and that null is what
        // triggers the height comparison.
        Mano manoInAlto = null;

        if (snap)
        {
            //if manoSinistra è nella posizione morire, manoInAlto = manoDestra else if manoDestra è nella posizione morire manoInAlto = manoSinistra
            if (Mathf.Approximately(manoSinistra.transform.position.y, posizioneMorteSinistra))
                manoInAlto = manoDestra;
            else if (Mathf.Approximately(manoDestra.transform.position.y, posizioneMorteDestra))
                manoInAlto = manoSinistra;
        }

        if (ManiInizializzate())
        {
            if (manoInAlto == null)
                manoInAlto = manoSinistra.IsManoPiuInAlto() ? manoSinistra : manoDestra;

            return manoInAlto;
        }
        else
            return null;
    }

    /// <summary>
    /// With snap, a hand still at its recorded death height makes the other hand the answer, the
    /// same choice PrendiManoPiuInAlto makes. Otherwise the left hand is asked whether it is the
    /// lower one.
    /// </summary>
    public Mano PrendiManoPiuInBasso(bool snap = true)
    {
        Mano manoInBasso = null;

        if (snap)
        {
            if (Mathf.Approximately(manoSinistra.transform.position.y, posizioneMorteSinistra))
                manoInBasso = manoDestra;
            else if (Mathf.Approximately(manoDestra.transform.position.y, posizioneMorteDestra))
                manoInBasso = manoSinistra;
        }

        if (ManiInizializzate())
        {
            if (manoInBasso == null)
                manoInBasso = manoSinistra.IsManoPiuInBasso() ? manoSinistra : manoDestra;

            return manoInBasso;
        }
        else
            return null;
    }

    private bool ManiInizializzate()
    {
        // True only when both hands exist and both have finished their own Inizializza.
        if (manoSinistra != null && manoDestra != null && manoSinistra.inizializzata && manoDestra.inizializzata)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Point the player is centred on. In rage mode it is the world midpoint of the two hands. With
    /// saliAttivo the point slides toward the higher hand: right at (0,0,0) and left at (0,2,0)
    /// gives d=2 and t=(2+2)/4=1, so the result is the left hand; at equal heights t=0.5. Without
    /// saliAttivo it is the midpoint of the local positions. Before the hands are ready it is zero.
    /// </summary>
    public Vector3 BaricentroMani()
    {
        if (ManiInizializzate())
        {
            Vector3 m1 = manoDestra.transform.position;
            Vector3 m2 = manoSinistra.transform.position;

            if (isRageMode)
                return Vector3.Lerp(manoDestra.transform.position, manoSinistra.transform.position, .5f);

            if (mosseConsentite.saliAttivo)
            {
                float baricentroMassimo = Vector3.Distance(m1, m2);

                return Vector3.Lerp(m1, m2, ((manoSinistra.transform.position.y - manoDestra.transform.position.y) + baricentroMassimo) / (baricentroMassimo * 2));
            }

            else if (!mosseConsentite.saliAttivo)
            {
                return Vector3.Lerp(manoDestra.transform.localPosition, manoSinistra.transform.localPosition, .5f);
            }
        }

        return new Vector3();
    }

    /// <summary>
    /// Tilt between the hands as a percentage, from -100 (right hand straight above) to 100 (left
    /// hand straight above). Example: left 1 above and 1 to the side gives 1*100/√2 ≈ 70.7. It is 0
    /// in rage mode, without saliAttivo, or before the hands are ready.
    /// </summary>
    public float InclinazioneMani()
    {
        if (ManiInizializzate())
        {
            if (isRageMode)
            {
                return 0;

            }
            else
            {
                if (mosseConsentite.saliAttivo)
                {
                    float distanza = Vector3.Distance(manoDestra.transform.position, manoSinistra.transform.position);

                    return ((manoSinistra.transform.position.y - manoDestra.transform.position.y) * 100f) / distanza;
                }
                else if (!mosseConsentite.saliAttivo)
                {
                    return 0;
                }
            }
        }

        return 0f;
    }

    /// <summary>
    /// Per-frame bookkeeping: input-queue and combo timers, speed, hand animation, rhythm, launcher
    /// detection and the rage or glow effects. Outside rage mode the glow is 7.5 times the combo
    /// fraction; with comboMassimaShake 10 and combo 4 it is 7.5*0.4=3.
    /// </summary>
    private void Update()
    {
        posizioneAttuale = centro.position;

        if (velocitaMassima <= 0)
            velocitaMassima = 30f;

        // The expiry check runs before the decrement, so a command is dropped on the frame after
        // the timer crosses zero.
        if (timerCodaInput <= 0f)
            comandoInCoda = TipoComandoInput.Nessuno;

        timerCodaInput -= Time.deltaTime;
        timerCombo -= Time.deltaTime;

        // A combo (or the rage it led to) ends when no grab came within sogliaTempoCombo.
        if (isCombo && timerCombo <= 0f && !timerComboBloccato)
        {
            // InterrompiRageMode returns false when rage mode is off, and only then is the
            // ordinary combo broken.
            if (!InterrompiRageMode())
                InterrompiCombo();
        }

        // Uses last frame's position, which is stored further down after all the other uses.
        velocita = (posizioneOldFrame - posizioneAttuale).magnitude / Time.deltaTime;

        manoSinistra.manoGrafica.SetStatoAnimazione(StatoAnimazione.MuoviMano, velocita > 0);
        manoDestra.manoGrafica.SetStatoAnimazione(StatoAnimazione.MuoviMano, velocita > 0);

        // Eases toward 2, closing 4*deltaTime of the remaining gap each frame. Once it is
        // approximately 2 the value sent to the hands is 0.
        valoreManoEvidenziata = Mathf.Lerp(valoreManoEvidenziataOld, 2, 4 * Time.deltaTime);
        valoreManoEvidenziataOld = valoreManoEvidenziata;

        if (Mathf.Approximately(valoreManoEvidenziata, 2))
            valoreManoEvidenziata = 0;

        manoDestra.manoGrafica.EvidenziaMano(valoreManoEvidenziata);
        manoSinistra.manoGrafica.EvidenziaMano(valoreManoEvidenziata);

        // Bonuses may push ritmoRaw past 100 and the penalty path may leave it below 0, so it is
        // clamped here before it is used.
        if (ritmoRaw > 100)
            ritmoRaw = 100;

        if (ritmoRaw < 0)
            ritmoRaw = 0;

        // The target is -1 so the decay reaches 0 instead of slowing near it. Example: 0.05 with a
        // rate of 10 at 0.016 s drops by 0.16 to -0.11, and the clamp above sets it to 0 next
        // frame.
        ritmoRaw = Mathf.MoveTowards(ritmoRaw, -1, velocitaAzzeramentoRitmo * Time.deltaTime);

        // Animation speed goes from 1 to 2 as ritmoRaw goes from 0 to 100; ritmoRaw 50 gives 1.5.
        manoDestra.manoGrafica.SetAnimationSpeed(1f + ritmoRaw / 100f);
        manoSinistra.manoGrafica.SetAnimationSpeed(1f + ritmoRaw / 100f);

        ritmo = Mathf.Lerp(ritmo, ritmoRaw, velocitaLerpRitmo * Time.deltaTime);

        posizioneOldFrame = posizioneAttuale;

        // Once the centre is at or above the launcher, the next climbing move equips the launcher
        // instead of moving a hand.
        if (posizioneAttuale.y >= controllerLanciaRazzi.transform.position.y && !lanciarazziEquipaggiato)
            modalitaLanciaRazzi = true;

        if (isRageMode)
        {
            combo = comboNecessariePerRageMode;

            volumeShakerIncandescente.intensitaAlCentro = 100;

            // The rage particles follow the ground below the left hand's control point. The camera
            // FX step runs on every frame that the ray hits something.
            if (Physics.Raycast(manoSinistra.puntoDiControlloAzioneFinita.position, -Vector3.up, out RaycastHit manoSinistraHit, 1000))
            {
                if (!particelleRageMode.isPlaying)
                    particelleRageMode.Play();

                controllerCamera.FXStep();
                particelleRageMode.transform.position = manoSinistraHit.point;
            }
        }
        else
        {
            // The glow grows with the combo and is at its maximum after comboMassimaShake steps.
            volumeShakerIncandescente.intensitaAlCentro = 7.5f * Mathf.Clamp01(combo / (float)comboMassimaShake);

            particelleRageMode.Stop();
        }
    }

    #region Calcoli

    /// <summary>
    /// Rage mode doubles the gain. There is no clamp here; Update clamps on the next frame.
    /// </summary>
    private void AumentaRitmo(float valore)
    {
        float moltiplicatore = 1f;

        if (isRageMode)
            moltiplicatore = 2f;

        ritmoRaw += (valore * moltiplicatore);
    }

    /// <summary>
    /// Subtracts but never goes below zero.
    /// </summary>
    private void DiminuisciRitmo(float valore)
    {
        float res = ritmoRaw - valore;

        if (res >= 0)
            ritmoRaw -= valore;
        else if (res < 0)
            ritmoRaw = 0f;
    }

    public void SetCanTap(bool valore)
    {
        canTap = valore;
    }

    /// <summary>
    /// One combo step. Equipping the launcher cancels the pending launcher mode first, and rage
    /// mode ignores further steps. Example with a threshold of 10: the step from 9 to 10 adds 2
    /// rhythm and then enters rage mode, so those 2 are not doubled. The sound's pitch rises 0.025
    /// per step until it reaches pitchMassimoSuonoCombo, so going from 1 to 1.5 takes 20 steps.
    /// </summary>
    public void AumentaCombo(VelocitaCombo velocitaCombo = VelocitaCombo.Normale)
    {
        if (lanciarazziEquipaggiato)
            modalitaLanciaRazzi = false;

        if (isRageMode)
            return;

        combo++;
        isCombo = true;

        audioSourceRageMode.PlayOneShot(suonoCombo, 1);

        if (audioSourceRageMode.pitch < pitchMassimoSuonoCombo)
            audioSourceRageMode.pitch += 0.025f;

        // At the rage threshold the step adds 2 rhythm instead of 0.1 and rage mode starts; rage
        // mode doubles either amount.
        if (combo >= comboNecessariePerRageMode)
        {
            AumentaRitmo(2);
            EntraInRageMode();
        }
        else
            AumentaRitmo(.1f);

        MMVibrationManager.Haptic(HapticTypes.MediumImpact);

        timerCombo = sogliaTempoCombo;
    }

    /// <summary>
    /// Closes a running combo as a success and adds 20% of the smoothed rhythm. It does nothing
    /// when no combo is active, in rage mode, or when combo is zero. The parameters other than
    /// suono do not change what it does.
    /// </summary>
    public void CompletaCombo(bool suono = true, bool immediato = false, bool fineLivello = false)
    {
        if (isCombo == false)
            return;

        if (isRageMode)
            return;

        if (combo <= 0)
            return;

        controllerLivello.CambiaColoreBatteria(controllerLivello.coloreCambioCaricaComboCompletata);

        audioSourceRageMode.volume = 1;
        audioSourceRageMode.pitch = 1;

        comboCompletate++;

        timerCombo = 0f;

        if (suono)
            audioSourceRageMode.PlayOneShot(suonoComboCompletata, 1f);

        combo = 0;

        isCombo = false;

        AumentaRitmo(ritmo * 0.2f);
    }

    /// <summary>
    /// Breaks a running combo. The drop sound plays once per three combo steps, rounded up: combo 7
    /// counts 7, 4, 1, which gives three sounds 0.075 s apart. Then 95% of the smoothed rhythm is
    /// taken from ritmoRaw. Returns true only when a combo was actually broken.
    /// </summary>
    public bool InterrompiCombo()
    {
        if (isCombo == false)
            return false;

        if (isRageMode)
            return false;

        if (combo <= 0)
            return false;

        controllerLivello.CambiaColoreBatteria(controllerLivello.coloreCambioCaricaComboInterrotta);

        StartCoroutine(DropAnimation());
        IEnumerator DropAnimation()
        {
            // StartCoroutine runs the body up to its first yield at once, so temp captures the
            // combo before it is zeroed below.
            int temp = combo;

            audioSourceRageMode.volume = 1;
            audioSourceRageMode.pitch = 1;

            while (temp > 0)
            {
                audioSourceRageMode.PlayOneShot(suonoComboInterrotta, 1f);

                temp -= 3;
                yield return new WaitForSeconds(0.075f);
            }
        }

        comboInterrotte++;

        combo = 0;
        timerCombo = 0;

        isCombo = false;

        DiminuisciRitmo(ritmo * 0.95f);

        return true;
    }

    public int ComboCompletateEInterrotte()
    {
        return comboInterrotte + comboCompletate;
    }

    /// <summary>
    /// Closes any combo, locks taps and dims the left hand. It then places the hands either side of
    /// the player, each 1.25 times the left hand's x scale away; with scale 1 that is 1.25 units,
    /// with the right hand on the -x side. It returns early if the launcher is already equipped.
    /// </summary>
    public void EntraInModalitaLanciarazzi()
    {
        if (lanciarazziEquipaggiato)
            return;

        CompletaCombo();

        lanciarazziEquipaggiato = true;

        canTap = false;

        manoSinistra.manoGrafica.SetOscurata(true);

        manoDestra.transform.position = this.transform.position - new Vector3(
            manoSinistra.transform.localScale.x +
            (manoSinistra.transform.localScale.x / 4f), 0, 0);
        manoSinistra.transform.position = this.transform.position + new Vector3(
            manoSinistra.transform.localScale.x +
            (manoSinistra.transform.localScale.x / 4f), 0, 0);

        particelleCaduta.Stop();
        particelleSalita.Stop();

        audioSourceRageMode.clip = suonoEntraRageMode;
        audioSourceRageMode.Play();
    }

    /// <summary>
    /// Reverses EntraInModalitaLanciarazzi: both hands go back to the player's position, the left
    /// hand's scale and brightness are restored, and taps are unlocked. Does nothing if the
    /// launcher is not equipped.
    /// </summary>
    public void EsciDaModalitaLanciarazzi()
    {
        if (!lanciarazziEquipaggiato)
            return;

        manoDestra.transform.position = this.transform.position;
        manoSinistra.transform.position = this.transform.position;

        manoSinistra.transform.localScale = Vector3.one;

        lanciarazziEquipaggiato = false;

        canTap = true;

        manoSinistra.manoGrafica.SetOscurata(false);
    }

    /// <summary>
    /// Called when a rung has been grabbed. Outside rage mode, with ritmo 50 and an open combo, it
    /// adds 10 (CompletaCombo) + 25 + 5 = 40 to ritmoRaw; ritmo itself only changes in Update. Taps
    /// come back unless canTapAttivo is false or the launcher is equipped.
    /// </summary>
    public void PioloPreso(Mano mano, bool nonContareCombo = false, bool canTapAttivo = true)
    {
        if (combo > 0 && !nonContareCombo)
        {
            CompletaCombo();

            AumentaRitmo(ritmo * 0.5f);
        }

        MMVibrationManager.Haptic(HapticTypes.MediumImpact);

        if (canTapAttivo && !lanciarazziEquipaggiato)
            canTap = true;

        AumentaRitmo(ritmo * 0.1f);

        // Without saliAttivo only the hand that grabbed is told; with it both hands are told.
        if (!mosseConsentite.saliAttivo)
        {
            if (mano.IsDestra())
                manoDestra.PioloPreso();
            else

                manoSinistra.PioloPreso();
        }
        else
        {
            manoSinistra.PioloPreso();
            manoDestra.PioloPreso();
        }
    }

    /// <summary>
    /// Locks taps, marks the win, plays the victory effects and dims both hands, then leaves
    /// launcher mode if it was on.
    /// </summary>
    public void Vittoria()
    {
        canTap = false;

        particelleCaduta.Stop();

        vinto = true;

        particelleVittoria.Play();

        manoSinistra.manoGrafica.PlayTapTapFinale();
        manoDestra.manoGrafica.PlayTapTapFinale();

        manoSinistra.manoGrafica.SetOscurata(true);
        manoDestra.manoGrafica.SetOscurata(true);

        audioSourceRageMode.PlayOneShot(suonoVittoria, 1f);

        EsciDaModalitaLanciarazzi();
    }

    /// <summary>
    /// The explosion is placed at the tracked centre by default, or at the player's own transform
    /// when usaParticelleGiocatore is set. suono controls both the haptic and the sound.
    /// </summary>
    public void Esplodi(bool usaParticelleGiocatore = false, bool togliOrologio = true, bool suono = true)
    {
        canTap = false;

        manoSinistra.manoGrafica.SetOscurata(true);
        manoDestra.manoGrafica.SetOscurata(true);

        if (togliOrologio)
            controllerLivello.OrologioScomparireESpostarSulGiocatore();

        if (suono)
            MMVibrationManager.Haptic(HapticTypes.Failure);

        EsciDaModalitaLanciarazzi();

        if (!usaParticelleGiocatore)
            particelleEsplosione.transform.position = posizioneAttuale;
        else
            particelleEsplosione.transform.position = this.transform.position;

        particelleEsplosione.Play();

        if (suono)
            audioSourceRageMode.PlayOneShot(suonoEsplosione, 1f);
    }

    /// <summary>
    /// A player moving 2 units/s or slower dies after 0.15 s; a faster one dies at once. Calls
    /// after the first death are ignored.
    /// </summary>
    public void Muori(TipoMorte tipoMorte)
    {
        if (isMorto)
            return;

        if (velocita <= 2)
            StartCoroutine(MorteCoroutine(tipoMorte, .15f));
        else
            StartCoroutine(MorteCoroutine(tipoMorte));
    }

    private IEnumerator MorteCoroutine(TipoMorte tipoMorte, float delay = 0f)
    {
        // The death flag and heights are set before the wait, so repeated deaths during the delay
        // are ignored and hand picking snaps at once.
        isMorto = true;
        posizioneMorteSinistra = manoSinistra.transform.position.y;
        posizioneMorteDestra = manoDestra.transform.position.y;

        canTap = false;

        yield return new WaitForSeconds(delay);

        manoSinistra.manoGrafica.SetOscurata(true);
        manoDestra.manoGrafica.SetOscurata(true);



        if (tipoMorte == TipoMorte.Caduta)
        {
            // A falling hand is unparented so it no longer follows the player's transform.
            manoSinistra.transform.parent = null;
            manoDestra.transform.parent = null;

            // For a falling death the hands are unparented, and the right hand is processed first.
            manoDestra.Muori(tipoMorte);
            manoSinistra.Muori(tipoMorte);
        }
        else
        {
            manoSinistra.Muori(tipoMorte);
            manoDestra.Muori(tipoMorte);
        }

        VibraHeavy();
    }

    /// <summary>
    /// A missed rung clears the input queue and ends as a falling death.
    /// </summary>
    public void PioloMancato()
    {
        if (isMorto)
            return;

        CancellaComandoInCoda();

        manoSinistra.manoGrafica.SetOscurata(true);
        manoDestra.manoGrafica.SetOscurata(true);

        Muori(TipoMorte.Caduta);

        
    }

    public void Brucia()
    {
        if (isMorto)
            return;

        CancellaComandoInCoda();

        Muori(TipoMorte.BruciaNormale);
    }

    public void Blocca()
    {
        if (isMorto)
            return;

        CancellaComandoInCoda();

        Muori(TipoMorte.Buca);
    }

    /// <summary>
    /// The falling-death particles are detached at scale 1 before the respawn coroutine starts.
    /// </summary>
    public void Rinasci()
    {
        particelleCaduta.transform.parent = null;
        particelleCaduta.transform.localScale = Vector3.one;

        controllerLivello.OrologioTornareSulGiocatore();

        StartCoroutine(RinasciCoroutine());
    }

    private IEnumerator RinasciCoroutine()
    {
        particelleRinascita.transform.position = posizioneAttuale;
        particelleRinascita.Play();

        audioSourceRageMode.PlayOneShot(suonoRinascita, 1f);

        yield return new WaitForSeconds(.05f);

        // Clears the death state and the recorded heights, so hand picking goes back to comparing
        // heights.
        vinto = false;
        isMorto = false;
        posizioneMorteSinistra = posizioneMorteDestra = float.NaN;

        combo = 0;

        // Taps stay locked here; the respawn does not unlock them itself.
        canTap = false;

        manoSinistra.manoGrafica.SetOscurata(false);

        manoDestra.manoGrafica.SetOscurata(false);

        // The hands are kept at zero scale while they are reparented and moved, then shown again
        // at the checkpoint.
        manoSinistra.transform.localScale = Vector3.zero;
        manoDestra.transform.localScale = Vector3.zero;

        // The hands come back on the checkpoint, one rung apart, under the player.
        manoSinistra.transform.parent = transform;
        manoDestra.transform.parent = transform;

        manoSinistra.transform.position = controllerLivello.posizioneSpawnMani;
        manoDestra.transform.position = controllerLivello.posizioneSpawnMani + new Vector3(0, Costanti.distanzaPioliY, 0);

        manoSinistra.transform.localScale = Vector3.one;
        manoDestra.transform.localScale = Vector3.one;

        manoSinistra.SetPioloCorrente(controllerLivello.checkpointAttuale);
        manoDestra.SetPioloCorrente(controllerLivello.checkpointAttuale);

        VibraMedium();
    }

    /// <summary>
    /// Starts rage mode: sound, particles, heavy haptic, battery colour, full glow and rage visuals
    /// on both hands.
    /// </summary>
    public void EntraInRageMode()
    {
        isRageMode = true;

        audioSourceRageMode.PlayOneShot(suonoEntraRageMode, 1f);

        if (!particelleRageMode.isPlaying)
            particelleRageMode.Play();

        VibraHeavy();

        controllerLivello.CambiaColoreBatteria(controllerLivello.coloreCambioCaricaRageMode);
        volumeShakerIncandescente.intensitaAlCentro = 100;

        manoSinistra.manoGrafica.SetRageMode(true);
        manoDestra.manoGrafica.SetRageMode(true);
    }

    public bool InterrompiRageMode()
    {
        if (!isRageMode)
            return false;

        // Cleared before CompletaCombo, whose rage guard would otherwise return without closing
        // the combo.
        isRageMode = false;

        audioSourceRageMode.PlayOneShot(suonoInterrompiRageMode, 1f);



        controllerLivello.CambiaColoreBatteria(controllerLivello.coloreCaricaDiDefault);

        // Closing the combo here adds 20% of ritmo; together with the 40% below, leaving rage mode
        // adds 60%.
        CompletaCombo();

        if (manoSinistra.audioSourceIncandescente.clip != null)
            manoSinistra.audioSourceIncandescente.Stop();

        if (manoDestra.audioSourceIncandescente.clip != null)
            manoDestra.audioSourceIncandescente.Stop();

        AumentaRitmo(ritmo * 0.4f);

        manoSinistra.manoGrafica.SetOscurata(true);
        manoDestra.manoGrafica.SetOscurata(true);

        // Both hands stay dimmed for 0.35 s and are then restored.
        StartCoroutine(RipristinaSpriteMani());

        manoSinistra.manoGrafica.SetRageMode(false);
        manoDestra.manoGrafica.SetRageMode(false);

        particelleRageMode.Stop();
        particelleEsplosione.Play();

        audioSourceRageMode.volume = 1;
        audioSourceRageMode.pitch = 1;

        controllerCamera.FXStep();

        return true;

        IEnumerator RipristinaSpriteMani()
        {
            yield return new WaitForSeconds(.35f);

            manoSinistra.manoGrafica.SetOscurata(false);

            manoDestra.manoGrafica.SetOscurata(false);
        }
    }

    /// <summary>
    /// A newer command replaces the queued one and restarts its timer.
    /// </summary>
    public void AggiungiComandoInCoda(TipoComandoInput comando)
    {
        comandoInCoda = comando;

        timerCodaInput = tempoCodaInput;
    }

    /// <summary>
    /// Only a plain Tap is run, as a jump; a queued TapRight or TapLeft stays queued.
    /// </summary>
    public bool ControllaComandoInCoda()
    {
        if (comandoInCoda == TipoComandoInput.Tap)
        {
            Salta();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears any queued command except a plain Tap, which is kept for ControllaComandoInCoda.
    /// </summary>
    public void EseguiComandoInCoda()
    {
        if (comandoInCoda == TipoComandoInput.Tap)
            return;

        comandoInCoda = TipoComandoInput.Nessuno;
        timerCodaInput = 0f;
    }

    public void CancellaComandoInCoda()
    {
        comandoInCoda = TipoComandoInput.Nessuno;
        timerCodaInput = 0f;
    }

    #endregion Calcoli

    #region Input

    public void OnPress(Tocco tocco)
    {
        Press();
    }

    public void OnTap(Tocco tocco)
    {
        // Where firing is allowed, a tap on the right or left half of the screen is a tap of that side.
        if (mosseConsentite.sparaDestra || mosseConsentite.sparaSinistra)
        {
            // On a 1080-pixel-wide screen a touch at x=540 or more counts as the right side.
            if (tocco.posizioneSchermo.x >= Screen.width / 2f) TapRight(); else TapLeft();
            return;
        }

        Tap();
    }

    public void OnLongPress(Tocco tocco)
    {
        LongPress();
    }

    public void OnSwipe(Tocco tocco)
    {
        // Swipes map to moves as follows: down descends, up climbs, right swaps the hands and left
        // shimmies left.
        if (tocco.direzione == Direzione.Down)
            SwipeDown();
        else if (tocco.direzione == Direzione.Up)
            SwipeUp();
        else if (tocco.direzione == Direzione.Right)
            SwipeRight();
        else if (tocco.direzione == Direzione.Left)
            SwipeLeft();
    }

    public void Press()
    {
        return;
    }

    public void TapRight()
    {
        // The side's tap fires that side's rocket launcher.
        if (mosseConsentite.sparaDestra) SparaRazzo(Direzione.Right); else Tap();
    }

    public void TapLeft()
    {
        if (mosseConsentite.sparaSinistra) SparaRazzo(Direzione.Left); else Tap();
    }

    public void Tap()
    {
        Salta();
    }

    public void SwipeUp()
    {
        Sali();
    }

    public void LongPress()
    {
        Appenditi();
    }

    public void SwipeDown()
    {
        Scendi();
    }

    public void SwipeRight()
    {
        ScambiaMani();
    }

    public void SwipeLeft()
    {
        Shimmy(DirezioneShimmy.Sinistra);
    }

    #endregion Input

    #region Mosse

    /// <summary>
    /// While launcher mode is pending, a climb equips the launcher instead of moving a hand.
    /// </summary>
    public void Sali()
    {
        if (canTap == false || !mosseConsentite.saliAttivo)
            return;

        vibrationManager.VibrazioneBreve(0);

        if (modalitaLanciaRazzi)
        {
            EntraInModalitaLanciarazzi();
            return;
        }

        canTap = false;

        // The lower hand goes up past the upper one.
        PrendiManoPiuInBasso().Sali();

        // A new move cancels the post-jump wait, so a tap queued earlier is not run by it.
        if (coroutinePostSalto != null)
            StopCoroutine(coroutinePostSalto);
    }

    public void Scendi()
    {
        if (canTap == false || !mosseConsentite.scendiAttivo)
            return;

        vibrationManager.VibrazioneBreve(0);

        canTap = false;

        // The upper hand goes down past the lower one.
        PrendiManoPiuInAlto().Scendi();

        if (coroutinePostSalto != null)
            StopCoroutine(coroutinePostSalto);
    }

    public void Salta(bool pioloSalterino = false, bool eseguiPostSalto = true)
    {
        // A tap while taps are locked is queued for tempoCodaInput seconds instead of being lost.
        // A pioloSalterino jump bypasses the lock and the allowed moves.
        if (!mosseConsentite.saltaAttivo && !pioloSalterino)
            return;

        if (canTap == false && !pioloSalterino)
        {
            AggiungiComandoInCoda(TipoComandoInput.Tap);
            return;
        }

        CancellaComandoInCoda();

        if (!pioloSalterino)
            vibrationManager.VibrazioneBreve(1);

        // With the launcher reached or equipped, the jump goes through Sali instead.
        if (lanciarazziEquipaggiato || modalitaLanciaRazzi)
        {
            Sali();
            return;
        }

        // The jump climbs one step: the lower hand reaches over the upper one.
        PrendiManoPiuInBasso().Sali(2, false, true);

        CooldownBlocco();

        // Only the newest jump's wait is kept, so a queued tap runs at most once.
        if (coroutinePostSalto != null)
            StopCoroutine(coroutinePostSalto);

        if (eseguiPostSalto)
            coroutinePostSalto = StartCoroutine(CoroutinePostSalto());
    }

    /// <summary>
    /// After a jump taps stay locked for tempoCantTapDopoUnSalto; the hand's landing gives them back.
    /// </summary>
    private void CooldownBlocco()
    {
        canTap = false;
    }

    private IEnumerator CoroutinePostSalto()
    {
        // Once the lock is over, a tap queued during the jump is run.
        yield return new WaitForSeconds(tempoCantTapDopoUnSalto);

        // The wait also ends on death, so the coroutine finishes; in that case the queued tap is
        // not run.
        yield return new WaitUntil(() => canTap || isMorto);

        if (!isMorto)
            ControllaComandoInCoda();

        coroutinePostSalto = null;
    }

    public void Appenditi()
    {
        if (canTap == false || !mosseConsentite.appendiAttivo)
            return;

        vibrationManager.VibrazioneBreve(0);

        canTap = false;

        // The lower hand is chosen without the death-height snap.
        PrendiManoPiuInBasso(false).Appenditi();
    }

    public void ScambiaMani(bool controllaSePossibile = true)
    {
        if (canTap == false || !mosseConsentite.scambiaManiAttivo)
            return;

        // Swapping is refused while the player is electrified.
        if (stato == StatoGiocatore.Elettrizzato)
            return;

        // The swap is refused while the lower hand is on a rung that forbids it.
        if (controllaSePossibile && PrendiManoPiuInBasso().IsOnPioloVietatoScambiareMani())
            return;

        vibrationManager.VibrazioneBreve(0);

        // Rage mode consumes the swap after the vibration without moving any hand.
        if (isRageMode)
            return;

        // A swap counts as a combo step.
        AumentaCombo();

        canTap = false;

        // The upper hand is fetched before the lower one moves, so the two calls below act on
        // different hands.
        Mano manoInAlto = PrendiManoPiuInAlto();

        // The lower hand goes up and the upper one comes down: the hands swap places.
        PrendiManoPiuInBasso().Sali(1, true);
        manoInAlto.Scendi(1);

        // If the upper hand ends below the checkpoint, the swap counts as leaving the
        // checkpoint. Otherwise it counts as a powerup use.
        if (manoInAlto.transform.position.y < controllerLivello.checkpointAttuale.transform.position.y)
        {
            PowerupManager.Instance.ScambioUsciteDaCheckpoint();
        }
        else
            PowerupManager.Instance.UsoPowerup();
    }

    public void SparaRazzo(Direzione lato)
    {
        // A shot while taps are locked is queued as that side's tap (the tutorials wait for it).
        if (canTap == false)
        {
            AggiungiComandoInCoda(lato == Direzione.Right ? TipoComandoInput.TapRight : TipoComandoInput.TapLeft);
            return;
        }

        vibrationManager.VibrazioneBreve(1);

        controllerLanciaRazzi.Spara(lato);

        StartCoroutine(TolgoSalvataggio());

        // One frame after the shot, PowerupManager stops tracking swaps that left the checkpoint.
        IEnumerator TolgoSalvataggio()
        {
            yield return null;

            PowerupManager.Instance.StopScambioUsciteDaCheckpoint();
        }
    }

    /// <summary>
    /// Both hands shimmy in the same direction, and taps are locked until a grab gives them back.
    /// </summary>
    public void Shimmy(DirezioneShimmy direzione)
    {
        if (canTap == false || !mosseConsentite.shimmyAttivo)
            return;

        vibrationManager.VibrazioneBreve(1);

        canTap = false;

        manoSinistra.Shimmy(direzione);
        manoDestra.Shimmy(direzione);
    }

    #endregion Mosse

    public void VibraHeavy()
    {
        MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
    }

    public void VibraMedium()
    {
        MMVibrationManager.Haptic(HapticTypes.MediumImpact);
    }

    public void CambiaStato(StatoGiocatore stato)
    {
        this.stato = stato;
    }

    /// <summary>
    /// Switches between Elettrizzato and Idle, which is the only state ScambiaMani checks.
    /// </summary>
    public void SetElettrizzato(bool valore)
    {
        CambiaStato(valore ? StatoGiocatore.Elettrizzato : StatoGiocatore.Idle);
    }

    /// <summary>
    /// Sets the explosion particles' simulation speed, then runs Esplodi with its default arguments
    /// after delay seconds.
    /// </summary>
    public void SetEsploso(float delay = 0f, float velocita = 1f)
    {
        ParticleSystem.MainModule moduloPrincipale = particelleEsplosione.main;
        moduloPrincipale.simulationSpeed = velocita;

        StartCoroutine(EsplodiDopoRitardo());

        IEnumerator EsplodiDopoRitardo()
        {
            yield return new WaitForSeconds(delay);

            Esplodi();
        }
    }
}

#region Funzioni aggiuntive

public enum ImpostazioniInput
{
    Press,
    TapLongPress,
    TapLongPressSwipe,
    TutUtTapLongPressSwipe
}



#endregion
