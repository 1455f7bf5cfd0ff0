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

    [Range(0, 100)]
    public float ritmo;

    public float ritmoRaw;
    public float velocitaLerpRitmo;
    public float velocitaAzzeramentoRitmo;

    [ReadOnly] public int combo;
    [ReadOnly] public int punteggioTotale;

    [Tooltip("Tempo massimo tra due prese per continuare la combo")]
    public float sogliaTempoCombo;

    public bool timerComboBloccato;
    public float modificatoreAzzeramentoCombo;

    [Header("Stato")]
    [ReadOnly] public StatoGiocatore stato;

    [ReadOnly] public bool isMorto;
    public bool canTap;
    public ImpostazioniMano impostazioniMano;
    public float sogliaSwipeVerticale;
    public float sogliaSwipeOrizzontale;
    [ReadOnly] public bool modalitaLanciaRazzi;
    public DatiMosseConsentite mosseConsentite;

    [EnableInPlayMode]
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_90;

    public float tempoCantTapDopoUnSalto;

    [Header("Move stats")]
    public float potenzaSmoothVelocita;

    public float velocitaMassima;
    [ReadOnly] public float velocita;

    [Header("Input")]
    public float tempoCodaInput;

    [ReadOnly] public TipoComandoInput comandoInCoda = TipoComandoInput.Vuoto;
    [SerializeField][ReadOnly] private float timerCodaInput;

    [Header("Rage mode")]
    [ReadOnly] public bool isRageMode;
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

    private Vector3 posizioneOldFrame;

    [ReadOnly] public bool isEligibleCombo;
    [ReadOnly] public bool isCombo;
    [ReadOnly] public int comboCompletate;
    [ReadOnly] public int comboInterrotte;

    [ReadOnly] public bool lanciarazziEquipaggiato;

    private float timerCombo;

    [HideInInspector] public bool vinto;

    private float valoreManoEvidenziata;
    private float valoreManoEvidenziataOld;

    private Coroutine coroutinePostSalto;

    [HideInInspector] public Vector3 posizioneAttuale;

    public bool debugLog;

    private float posizioneMorteSinistra;
    private float posizioneMorteDestra;

    [Space]
    public Skin skinDestra;

    public Skin skinSinistra;

    private void Awake()
    {
        // The player registers itself with the powerup manager before any Start runs.
        PowerupManager.Instance.giocatore = this;
    }

    public IEnumerator Inizializza()
    {
        manoSinistra.inizializzataCorrettamente = false;
        manoDestra.inizializzataCorrettamente = false;

        manoSinistra.FinitoCaricamento();
        manoDestra.FinitoCaricamento();

        // Waits one frame so both hands finish loading before the level-finished setup.
        yield return null;

        manoSinistra.PerLivelloFinito();
        // The centre is sampled after the left hand's setup and before the right hand's.
        posizioneAttuale = centro.position;

        manoSinistra.inizializzataCorrettamente = true;

        manoDestra.PerLivelloFinito();

        manoDestra.inizializzataCorrettamente = true;
    }

    public Mano PrendiManoPiuInAlto(bool snap = true)
    {
        // The placeholder's mano field stays null unless the snap check below picks a hand, and
        // that null is what triggers the height comparison.
        Mano manoInAlto = new Mano();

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
            if (manoInAlto.mano == null)
            {
                if (impostazioniMano == ImpostazioniMano.ManiAlineate)
                {
                    if (manoSinistra.transform.position.y >= manoDestra.transform.position.y)
                        manoInAlto = manoSinistra;
                    else
                        manoInAlto = manoDestra;
                }
                else if (impostazioniMano == ImpostazioniMano.ManiOpposte)
                {
                    if (manoSinistra.transform.position.y >= manoDestra.transform.position.y)
                        manoInAlto = manoDestra;
                    else
                        manoInAlto = manoSinistra;
                }
            }

            return manoInAlto;
        }
        else
            return null;
    }

    public Mano PrendiManoPiuInBasso(bool snap = true)
    {
        Mano manoInBasso = new Mano();

        if (snap)
        {
            if (Mathf.Approximately(manoSinistra.transform.position.y, posizioneMorteSinistra))
                manoInBasso = manoDestra;
            else if (Mathf.Approximately(manoDestra.transform.position.y, posizioneMorteDestra))
                manoInBasso = manoSinistra;
        }

        if (ManiInizializzate())
        {
            if (manoInBasso.mano == null)
            {
                if (impostazioniMano == ImpostazioniMano.ManiAlineate)
                {
                    if (manoSinistra.transform.position.y <= manoDestra.transform.position.y)
                        manoInBasso = manoSinistra;
                    else
                        manoInBasso = manoDestra;
                }
                else if (impostazioniMano == ImpostazioniMano.ManiOpposte)
                {
                    if (manoSinistra.transform.position.y <= manoDestra.transform.position.y)
                        manoInBasso = manoDestra;
                    else
                        manoInBasso = manoSinistra;
                }
            }

            return manoInBasso;
        }
        else
            return null;
    }

    private bool ManiInizializzate()
    {
        if (manoSinistra.inizializzataCorrettamente && manoDestra.inizializzataCorrettamente)
            return true;
        else
            return false;
    }

    public Vector3 BaricentroMani()
    {
        if (ManiInizializzate())
        {
            Vector3 m1 = manoDestra.posizioneAttuale;
            Vector3 m2 = manoSinistra.posizioneAttuale;

            if (isRageMode)
                return Vector3.Lerp(manoDestra.posizioneAttuale, manoSinistra.posizioneAttuale, .5f);

            if (mosseConsentite == DatiMosseConsentite.TuttoConsentito)
            {
                float baricentroMassimo = Vector3.Distance(m1, m2);

                // The interpolation weight is (dy + d) / (2d), where dy is left y minus right y
                // and d is the distance between the hands. Level hands give 0.5, the midpoint.
                // With right at (0,0) and left at (0,2): d = 2, dy = 2, weight = 1, so the result
                // lands on the left hand.
                return Vector3.Lerp(m1, m2, ((manoSinistra.posizioneAttuale.y - manoDestra.posizioneAttuale.y) + baricentroMassimo) / (baricentroMassimo * 2));
            }

            else if (mosseConsentite == DatiMosseConsentite.OrizzontaleConsentito)
            {
                return Vector3.Lerp(manoDestra.mano.transform.localPosition, manoSinistra.mano.transform.localPosition, .5f);
            }
        }

        return new Vector3();
    }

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
                if (mosseConsentite == DatiMosseConsentite.TuttoConsentito)
                {
                    float distanza = Vector3.Distance(manoDestra.mano.transform.position, manoSinistra.mano.transform.position);

                    // The height difference is expressed as a percentage of the distance between
                    // the hands. For example, a 1 unit rise over a distance of 4 returns 25.
                    return ((manoSinistra.posizioneAttuale.y - manoDestra.posizioneAttuale.y) * 100f) / distanza;
                }
                else if (mosseConsentite == DatiMosseConsentite.OrizzontaleConsentito)
                {
                    return 0;
                }
            }
        }

        return 0f;
    }

    private void Update()
    {
        posizioneAttuale = centro.position;

        // A maximum speed of zero or less is replaced with 30 every frame.
        if (velocitaMassima <= 0)
            velocitaMassima = 30f;

        if (timerCodaInput <= 0f)
            comandoInCoda = TipoComandoInput.Vuoto;

        timerCodaInput -= Time.deltaTime;
        timerCombo -= Time.deltaTime;

        // This is speed in units per second, taken from the centre's movement since the previous
        // frame. posizioneOldFrame is only updated at the end of this block, so the order matters.
        velocita = (posizioneOldFrame - posizioneAttuale).magnitude / Time.deltaTime;

        manoSinistra.AnimaMano(velocita);
        manoDestra.AnimaMano(velocita);

        valoreManoEvidenziata = Mathf.Lerp(valoreManoEvidenziataOld, 2, 4 * Time.deltaTime);

        if (Mathf.Approximately(valoreManoEvidenziata, 2))
            valoreManoEvidenziata = 0;

        manoDestra.volumeSpriteMano.SetValoreEvidenzia(valoreManoEvidenziata);
        manoSinistra.volumeSpriteMano.SetValoreEvidenzia(valoreManoEvidenziata);

        // ritmoRaw is clamped to 0..100 before the decay step.
        if (ritmoRaw > 100)
            ritmoRaw = 100;

        if (ritmoRaw < 0)
            ritmoRaw = 0;

        // The decay aims at -1 instead of 0 so it never stalls just above zero. For one frame the
        // value passed to the hands can dip slightly below 0, and the next frame clamps it back.
        // For example, a decay speed of 10 at 0.02 s per frame removes 0.2 each frame.
        ritmoRaw = Mathf.MoveTowards(ritmoRaw, -1, velocitaAzzeramentoRitmo * Time.deltaTime);

        manoDestra.SetRitmo(ritmoRaw);
        manoSinistra.SetRitmo(ritmoRaw);

        // ritmo is a smoothed copy that trails ritmoRaw, and the combo rewards scale off this
        // smoothed value.
        ritmo = Mathf.Lerp(ritmo, ritmoRaw, velocitaLerpRitmo * Time.deltaTime);

        posizioneOldFrame = posizioneAttuale;

        // Reaching the launcher point's height arms rocket mode. The next Sali then equips the
        // launcher instead of climbing.
        if (posizioneAttuale.y >= controllerLanciaRazzi.punto.position.y && !lanciarazziEquipaggiato)
            modalitaLanciaRazzi = true;

        if (isRageMode)
        {
            // Rage mode keeps combo pinned at the threshold, so the combo functions below return
            // early for its whole duration.
            combo = comboNecessariePerRageMode;

            volumeShakerIncandescente.SetValue(100);

            if (Physics.Raycast(manoSinistra.punto.position, -Vector3.up, out RaycastHit manoSinistraHit, 1000))
            {
                if (!particelleRageMode.isPlaying)
                    particelleRageMode.Play();

                controllerCamera.FXStep();
                particelleRageMode.transform.position = manoSinistraHit.point;
            }
        }
        else
        {
            // combo is an int, so Clamp01 only yields 0 or 1. The glow is therefore either 0 or
            // 7.5, never a gradient.
            volumeShakerIncandescente.SetValue(7.5f * Mathf.Clamp01(combo));

            particelleRageMode.Stop();
        }
    }

    #region Calcoli

    private void AumentaRitmo(float valore)
    {
        float moltiplicatore = 1f;

        if (isRageMode)
            moltiplicatore = 2f;

        // In rage mode every rhythm gain is doubled.
        ritmoRaw += (valore * moltiplicatore);
    }

    private void DiminuisciRitmo(float valore)
    {
        float res = ritmoRaw - valore;

        // Subtraction never takes ritmoRaw below zero.
        if (res >= 0)
            ritmoRaw -= valore;
        else if (res < 0)
            ritmoRaw = 0f;
    }

    public void SetCanTap(bool valore)
    {
        canTap = valore;
    }

    public void AumentaCombo(VelocitaCombo velocitaCombo = VelocitaCombo.Normale)
    {
        if (lanciarazziEquipaggiato)
            modalitaLanciaRazzi = false;

        if (isRageMode)
            return;

        combo++;
        isCombo = true;

        audioSourceRageMode.PlayOneShot(suonoCombo, 1);

        // The pitch rises 0.025 per combo step until it reaches the cap. It can overshoot the cap
        // by less than one step.
        if (audioSourceRageMode.pitch < pitchMassimoSuonoCombo)
            audioSourceRageMode.pitch += 0.025f;

        // The combo count is compared with the pitch cap value. At or above it, each step adds 2
        // rhythm instead of 0.1, and rage mode doubles either amount.
        if (combo >= pitchMassimoSuonoCombo)
            AumentaRitmo(2);
        else
            AumentaRitmo(.1f);

        MMVibrationManager.Haptic(HapticTypes.MediumImpact);

        timerCombo = sogliaTempoCombo;
    }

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

        // Completing a combo adds 20% of the smoothed rhythm.
        AumentaRitmo(ritmo * 0.2f);
    }

    public bool InterrompiCombo()
    {
        if (isCombo == false)
            return false;

        if (isRageMode)
            return false;

        if (combo <= 0)
            return false;

        controllerLivello.CambiaColoreBatteria(controllerLivello.coloreCambioCaricaComboInterrotta);

        // StartCoroutine runs DropAnimation up to its first yield right away, so temp copies combo
        // before it is reset to zero a few lines below.
        StartCoroutine(DropAnimation());
        IEnumerator DropAnimation()
        {
            int temp = combo;

            audioSourceRageMode.volume = 1;
            audioSourceRageMode.pitch = 1;

            while (temp > 0)
            {
                audioSourceRageMode.PlayOneShot(suonoComboInterrotta, 1f);

                // One drop sound per three combo steps. For example, combo 7 gives three sounds
                // (at 7, 4 and 1), spaced 0.075 s apart.
                temp -= 3;
                yield return new WaitForSeconds(0.075f);
            }
        }

        comboInterrotte++;

        combo = 0;
        timerCombo = 0;

        isCombo = false;

        // Breaking a combo removes 95% of the smoothed rhythm.
        DiminuisciRitmo(ritmo * 0.95f);

        return true;
    }

    public int ComboCompletateEInterrotte()
    {
        return comboInterrotte + comboCompletate;
    }

    public void EntraInModalitaLanciarazzi()
    {
        if (lanciarazziEquipaggiato)
            return;

        // CompletaCombo sets combo to 0 on its first call, so the loop bound shrinks at once and
        // the later iterations never run.
        for (int i = 0; i < combo; i++)
            CompletaCombo();

        lanciarazziEquipaggiato = true;
        manoSinistra.modalitaLanciaRazzi = true;

        impostazioniMano = ImpostazioniMano.ManiAlineate;

        canTap = false;

        manoSinistra.volumeSpriteMano.SetColore(0.55f, 0f);
        manoSinistra.volumeSpriteMano.SetSpriteMano(manoSinistra.spriteModalitaLanciarazzi);

        // The hands are set 1.25 times the left hand's x scale to either side of the player. For
        // example, a scale of 2 puts them 2.5 units out.
        manoDestra.posizioneRiferimento = this.transform.position - new Vector3(
            manoSinistra.mano.transform.localScale.x +
            (manoSinistra.mano.transform.localScale.x / 4f), 0, 0);
        manoSinistra.posizioneRiferimento = this.transform.position + new Vector3(
            manoSinistra.mano.transform.localScale.x +
            (manoSinistra.mano.transform.localScale.x / 4f), 0, 0);

        manoSinistra.PerLanciaRazzi();

        particelleCaduta.Stop();
        particelleSalita.Stop();

        audioSourceRageMode.clip = suonoEntraRageMode;
        audioSourceRageMode.Play();
    }

    public void EsciDaModalitaLanciarazzi()
    {
        if (!lanciarazziEquipaggiato)
            return;

        manoDestra.transform.localPosition = this.transform.position;
        manoSinistra.transform.localPosition = this.transform.position;

        impostazioniMano = ImpostazioniMano.ManiOpposte;

        manoSinistra.modalitaLanciaRazzi = false;
        manoSinistra.transform.localScale = Vector3.one;

        // A hand that has not arrived yet keeps the enlarged first-rung scale.
        if(!manoSinistra.arrivata)
            manoSinistra.transform.localScale *= manoSinistra.scalaMassimaPrimoPioloAttaccato;

        lanciarazziEquipaggiato = false;

        canTap = true;

        manoSinistra.volumeSpriteMano.SetColore(0f);
        manoSinistra.volumeSpriteMano.SetSpriteMano(manoSinistra.spriteDefault);

        manoSinistra.posizioneRiferimento = this.transform.position - new Vector3(manoSinistra.boundsSpriteMano.max.x, 0, 0);

        manoSinistra.PerLanciaRazzi();
    }

    public void PioloPreso(Mano mano, bool nonContareCombo = false, bool canTapAttivo = true)
    {
        if (combo > 0 && !nonContareCombo)
        {
            // As in EntraInModalitaLanciarazzi, only the first CompletaCombo call does any work.
            // After it combo is 0, and further calls would return early anyway.
            for (int i = 0; i <= combo; i++)
                CompletaCombo();

            AumentaRitmo(ritmo * 0.5f);
        }

        MMVibrationManager.Haptic(HapticTypes.MediumImpact);

        manoSinistra.primoPioloAttaccato = false;
        manoSinistra.SetAltezza(0f);
        manoDestra.SetAltezza(0f);

        manoSinistra.PerNuovoPiolo();
        manoDestra.PerNuovoPiolo();

        if (canTapAttivo && !lanciarazziEquipaggiato)
            canTap = true;

        AumentaRitmo(ritmo * 0.1f);

        if (mosseConsentite == DatiMosseConsentite.EsclusoVerticale)
        {
            if (mano.lato == Lato.Destra)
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

    public void Vittoria()
    {
        canTap = false;

        particelleCaduta.Stop();

        vinto = true;

        particelleVittoria.Play();

        manoSinistra.Vittoria();
        manoDestra.Vittoria();

        manoSinistra.volumeSpriteMano.DissolviPieno();
        manoDestra.volumeSpriteMano.DissolviPieno();

        audioSourceRageMode.PlayOneShot(suonoVittoria, 1f);

        // Winning also leaves launcher mode. The call returns at once if the launcher is not
        // equipped.
        EsciDaModalitaLanciarazzi();
    }

    public void Esplodi(bool usaParticelleGiocatore = false, bool togliOrologio = true, bool suono = true)
    {
        canTap = false;

        manoSinistra.volumeSpriteMano.DissolviPieno();
        manoDestra.volumeSpriteMano.DissolviPieno();

        if (togliOrologio)
            controllerLivello.OrologioScomparireESpostarSulGiocatore();

        if (suono)
            MMVibrationManager.Haptic(HapticTypes.Failure);

        EsciDaModalitaLanciarazzi();

        // By default the explosion plays at the hands' centre point, not at this object's
        // transform.
        if (!usaParticelleGiocatore)
            particelleEsplosione.transform.position = posizioneAttuale;
        else
            particelleEsplosione.transform.position = this.transform.position;

        particelleEsplosione.Play();

        if (suono)
            audioSourceRageMode.PlayOneShot(suonoEsplosione, 1f);
    }

    public void Muori(TipoMorte tipoMorte)
    {
        if (isMorto)
            return;

        // When the player is almost still (2 units per second or less), death waits 0.15 s before
        // the hands react.
        if (velocita <= 2)
            StartCoroutine(MorteCoroutine(tipoMorte, .15f));
        else
            StartCoroutine(MorteCoroutine(tipoMorte));
    }

    private IEnumerator MorteCoroutine(TipoMorte tipoMorte, float delay = 0f)
    {
        // isMorto is set before the delay, so repeated Muori calls during the wait are ignored.
        isMorto = true;

        canTap = false;

        yield return new WaitForSeconds(delay);

        manoSinistra.volumeSpriteMano.DissolviPieno();
        manoDestra.volumeSpriteMano.DissolviPieno();

        if (manoSinistra.promessaCursore != null)
            manoSinistra.promessaCursore.Revoke();

        if (manoDestra.promessaCursore != null)
            manoDestra.promessaCursore.Revoke();

        if (tipoMorte == TipoMorte.Appeso)
        {
            manoSinistra.transform.parent = null;
            manoDestra.transform.parent = null;

            // Both hands end up at the right hand's reference y. The second line only copies that
            // value back.
            manoSinistra.posizioneRiferimento.y = manoDestra.posizioneRiferimento.y;
            manoDestra.posizioneRiferimento.y = manoSinistra.posizioneRiferimento.y;

            // For a hanging death the hands are unparented, and the right hand is processed first.
            manoDestra.PerMorte();
            manoSinistra.PerMorte();
        }
        else
        {
            manoSinistra.PerMorte();
            manoDestra.PerMorte();
        }

        VibraHeavy();
    }

    public void PioloMancato()
    {
        if (isMorto)
            return;

        CancellaComandoInCoda();

        manoSinistra.volumeSpriteMano.DissolviPieno();
        manoDestra.volumeSpriteMano.DissolviPieno();

        // Muori only schedules the death, so these revokes run before the delayed ones inside
        // MorteCoroutine.
        Muori(TipoMorte.Appeso);

        if (manoSinistra.promessaCursore != null)
            manoSinistra.promessaCursore.Revoke();
        
        if (manoDestra.promessaCursore != null)
            manoDestra.promessaCursore.Revoke();
    }

    public void Brucia()
    {
        if (isMorto)
            return;

        CancellaComandoInCoda();

        Muori(TipoMorte.Incendiato);
    }

    public void Blocca()
    {
        if (isMorto)
            return;

        CancellaComandoInCoda();

        Muori(TipoMorte.Tagliato);
    }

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

        // isMorto stays true for 0.05 s while the revival effects start, so death calls in that
        // window are ignored.
        yield return new WaitForSeconds(.05f);

        vinto = false;
        isMorto = false;

        combo = 0;

        canTap = false;

        manoSinistra.volumeSpriteMano.SetSpriteMano(manoSinistra.spriteDefault);
        manoSinistra.volumeSpriteMano.SetColore(0f);

        manoDestra.volumeSpriteMano.SetSpriteMano(manoDestra.spriteDefault);
        manoDestra.volumeSpriteMano.SetColore(0f);

        manoSinistra.resetPosizioneDopoSecondi = null;
        manoDestra.resetPosizioneDopoSecondi = null;

        // The hands start at zero scale and are repositioned below.
        manoSinistra.transform.localScale = Vector3.zero;
        manoDestra.transform.localScale = Vector3.zero;

        // This is 87.5% of the way from the spawn rung's y to the checkpoint's y, then halved. For
        // example, spawn at 10 and checkpoint at 2 give 3, and halved that is 1.5.
        float posMano = Mathf.Lerp(controllerLivello.spawnPiolo.transform.position.y, controllerLivello.checkpointAttuale.t.position.y, 0.875f) / 2f;


        manoDestra.transform.position = controllerLivello.posizioneSpawnMani;
        manoDestra.posizioneRiferimento = new Vector3(controllerLivello.posizioneSpawnMani.x, posMano - manoDestra.distanzaRispettoAlPiolo, 0);
        manoDestra.PerMorte();

        // The left hand uses the same 1.25 × x scale offset as in launcher mode.
        manoSinistra.transform.position = controllerLivello.posizioneSpawnMani - new Vector3(manoSinistra.mano.transform.localScale.x + (manoSinistra.mano.transform.localScale.x / 4f), 0, 0);
        manoSinistra.posizioneRiferimento = new Vector3(controllerLivello.posizioneSpawnMani.x, posMano - manoSinistra.distanzaRispettoAlPiolo, 0) - new Vector3(manoSinistra.mano.transform.localScale.x + (manoSinistra.mano.transform.localScale.x / 4f), 0, 0);
        manoSinistra.PerMorte();

        VibraMedium();
    }

    public void EntraInRageMode()
    {
        isRageMode = true;

        audioSourceRageMode.PlayOneShot(suonoEntraRageMode, 1f);

        if (!particelleRageMode.isPlaying)
            particelleRageMode.Play();

        VibraHeavy();

        controllerLivello.CambiaColoreBatteria(controllerLivello.coloreCambioCaricaRageMode);
        volumeShakerIncandescente.powerValue = 100;
    }

    public bool InterrompiRageMode()
    {
        if (!isRageMode)
            return false;

        isRageMode = false;

        audioSourceRageMode.PlayOneShot(suonoInterrompiRageMode, 1f);

        if (manoSinistra.promessaCursore != null)
            manoSinistra.promessaCursore.Revoke();

        if (manoDestra.promessaCursore != null)
            manoDestra.promessaCursore.Revoke();

        controllerLivello.CambiaColoreBatteria(controllerLivello.coloreCaricaDiDefault);

        // combo is still pinned at the threshold here, and isRageMode is already false, so the
        // rage combo is credited as completed.
        CompletaCombo();

        if (manoSinistra.audioSourceBolla.clip != null)
            manoSinistra.audioSource.Stop();

        if (manoDestra.audioSourceBolla.clip != null)
            manoDestra.audioSource.Stop();

        AumentaRitmo(ritmo * 0.4f);

        manoSinistra.volumeSpriteMano.DissolviPieno();
        manoDestra.volumeSpriteMano.DissolviPieno();

        StartCoroutine(RipristinaSpriteMani());

        manoSinistra.PerArrivo(posizioneAttuale.y, true);
        manoDestra.PerArrivo(posizioneAttuale.y, true);

        particelleRageMode.Stop();
        particelleEsplosione.Play();

        audioSourceRageMode.volume = 1;
        audioSourceRageMode.pitch = 1;

        controllerCamera.FXStep();

        return true;

        IEnumerator RipristinaSpriteMani()
        {
            // Waits for the full dissolve to play before restoring the sprites.
            yield return new WaitForSeconds(.35f);

            manoSinistra.volumeSpriteMano.SetColore(0f);
            manoSinistra.volumeSpriteMano.SetSpriteMano(manoSinistra.spriteDefault);

            manoDestra.volumeSpriteMano.SetColore(0f);
            manoDestra.volumeSpriteMano.SetSpriteMano(manoDestra.spriteDefault);
        }
    }

    public void AggiungiComandoInCoda(TipoComandoInput comando)
    {
        comandoInCoda = comando;

        timerCodaInput = tempoCodaInput;
    }

    public bool ControllaComandoInCoda()
    {
        if (comandoInCoda == TipoComandoInput.Salta)
        {
            Salta();
            return true;
        }

        return false;
    }

    public void EseguiComandoInCoda()
    {
        // A queued jump is kept. Only other commands are cleared here.
        if (comandoInCoda == TipoComandoInput.Salta)
            return;

        comandoInCoda = TipoComandoInput.Vuoto;
        timerCodaInput = 0f;
    }

    public void CancellaComandoInCoda()
    {
        comandoInCoda = TipoComandoInput.Vuoto;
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
        Tap();
    }

    public void OnLongPress(Tocco tocco)
    {
        LongPress();
    }

    public void OnSwipe(Tocco tocco)
    {
        if (tocco.direzione == Direzione.Giu)
            SwipeDown();
        else if (tocco.direzione == Direzione.Su)
            SwipeUp();
        else if (tocco.direzione == Direzione.Destra)
            SwipeRight();
        else if (tocco.direzione == Direzione.Sinistra)
            SwipeLeft();
    }

    public void Press()
    {
        return;
    }

    public void TapRight()
    {
        Tap();
    }

    public void TapLeft()
    {
        Tap();
    }

    public void Tap()
    {
        Salta();
    }

    public void SwipeUp()
    {
        return;
    }

    public void LongPress()
    {
        return;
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
    }

    #endregion Input

    #region Mosse

    public void Sali()
    {
        if (canTap == false)
            return;

        vibrationManager.VibrazioneBreve(0);

        if (modalitaLanciaRazzi)
        {
            EntraInModalitaLanciarazzi();
            return;
        }

        // This read happens before impostazioniMano is switched to ManiOpposte below. The hand
        // written at 1014 is chosen under ManiOpposte, so it can differ from the hand whose
        // position was read here.
        Vector3 posizioneManoPiuInAlto = PrendiManoPiuInAlto().posizioneRiferimento;

        impostazioniMano = ImpostazioniMano.ManiOpposte;

        manoSinistra.SetAltezza(0);
        manoDestra.SetAltezza(0);

        manoDestra.distanzaRispettoAlPiolo = +manoDestra.distanzaMassimaRispettoAlPiolo;
        manoSinistra.distanzaRispettoAlPiolo = +manoDestra.distanzaMassimaRispettoAlPiolo;

        if (lanciarazziEquipaggiato)
        {
            manoSinistra.posizioneRiferimento = new Vector3(posizioneManoPiuInAlto.x, (posizioneManoPiuInAlto.y + 10), 0);
        }
        else
        {
            // This is selected under ManiOpposte, so it picks the physically lower hand, while the
            // position was read from the hand chosen before the switch.
            PrendiManoPiuInAlto().posizioneRiferimento = new Vector3(posizioneManoPiuInAlto.x, (posizioneManoPiuInAlto.y + manoDestra.distanzaSaltoMano), 0);
        }

        impostazioniMano = ImpostazioniMano.ManiOpposte;

        PrendiManoPiuInAlto().distanzaRispettoAlPiolo = -manoDestra.distanzaMassimaRispettoAlPiolo;
        PrendiManoPiuInBasso().distanzaRispettoAlPiolo = +manoDestra.distanzaMassimaRispettoAlPiolo;

        if (coroutinePostSalto != null)
            StopCoroutine(coroutinePostSalto);
    }

    public void Scendi()
    {
        if (canTap == false)
            return;

        vibrationManager.VibrazioneBreve(0);

        impostazioniMano = ImpostazioniMano.ManiOpposte;

        manoSinistra.distanzaRispettoAlPiolo = -manoSinistra.distanzaMassimaRispettoAlPiolo;
        manoDestra.distanzaRispettoAlPiolo = -manoSinistra.distanzaMassimaRispettoAlPiolo;

        manoSinistra.SetAltezza(0);
        manoDestra.SetAltezza(0);

        Vector3 posizioneManoPiuInBasso = PrendiManoPiuInBasso().posizioneRiferimento;

        PrendiManoPiuInBasso().posizioneRiferimento = new Vector3(posizioneManoPiuInBasso.x, (posizioneManoPiuInBasso.y - manoSinistra.distanzaSaltoMano), 0);

        impostazioniMano = ImpostazioniMano.ManiOpposte;

        PrendiManoPiuInBasso().distanzaRispettoAlPiolo = +manoSinistra.distanzaMassimaRispettoAlPiolo;
        PrendiManoPiuInAlto().distanzaRispettoAlPiolo = -manoSinistra.distanzaMassimaRispettoAlPiolo;

        if (coroutinePostSalto != null)
            StopCoroutine(coroutinePostSalto);
    }

    public void Salta(bool pioloSalterino = false, bool eseguiPostSalto = true)
    {
        // A tap while taps are locked is queued for tempoCodaInput seconds instead of being lost.
        // A pioloSalterino jump bypasses the lock.
        if (canTap == false && !pioloSalterino)
        {
            AggiungiComandoInCoda(TipoComandoInput.Salta);
            return;
        }

        CancellaComandoInCoda();

        if (!pioloSalterino)
            vibrationManager.VibrazioneBreve(1);

        impostazioniMano = ImpostazioniMano.ManiOpposte;

        Mano manoPiuInAlto = PrendiManoPiuInAlto();
        Mano manoPiuInBasso = PrendiManoPiuInBasso();

        if (lanciarazziEquipaggiato)
        {
            manoPiuInAlto.distanzaRispettoAlPiolo = 0;
            // With the launcher equipped, the upper hand is pulled down by its reference y minus
            // 1.15 sprite heights, with the flag passed to SetAltezza.
            manoPiuInAlto.SetAltezza(-((manoPiuInAlto.posizioneRiferimento.y - manoPiuInAlto.boundsSpriteMano.size.y) - (manoPiuInAlto.boundsSpriteMano.size.y * 0.15f)), true);
        }
        else if (modalitaLanciaRazzi)
        {
            manoPiuInAlto.distanzaRispettoAlPiolo = 0;
            // This is the same as the launcher case, but with a 0.55 sprite-height margin.
            manoPiuInAlto.SetAltezza(-((manoPiuInAlto.posizioneRiferimento.y - manoPiuInAlto.boundsSpriteMano.size.y) - (manoPiuInAlto.boundsSpriteMano.size.y * 0.55f)), true);

        }
        else
        {
            manoPiuInAlto.distanzaRispettoAlPiolo += manoPiuInAlto.distanzaSaltoMano;

            manoPiuInAlto.arrivata = true;

            manoPiuInAlto.SetAltezza(manoPiuInAlto.distanzaSaltoMano);
        }

        manoPiuInBasso.distanzaRispettoAlPiolo = 0;
        // The lower hand drops by the left hand's jump distance, whichever hand is lower.
        manoPiuInBasso.SetAltezza(-(manoSinistra.distanzaSaltoMano));

        CooldownBlocco();

        if (coroutinePostSalto != null)
            StopCoroutine(coroutinePostSalto);

        if (eseguiPostSalto)
            coroutinePostSalto = StartCoroutine(CoroutinePostSalto());
    }

    private IEnumerator CoroutinePostSalto()
    {
        // After half a second, a hand that has settled within 1 unit of its reference is
        // re-anchored around it.
        yield return new WaitForSeconds(0.5f);

        if (modalitaLanciaRazzi)
            yield break;

        if (Mathf.Abs(PrendiManoPiuInBasso().posizioneAttuale.y - PrendiManoPiuInBasso().posizioneRiferimento.y) < 1f)
        {
            // A settled lower hand that sits below the player moves the pair up from it. Otherwise
            // the pair is rebuilt down from the upper hand.
            if (PrendiManoPiuInBasso().posizioneRiferimento.y < this.transform.position.y)
            {
                PrendiManoPiuInBasso().PerArrivo(PrendiManoPiuInBasso().posizioneRiferimento.y);
                PrendiManoPiuInAlto().PerArrivo(PrendiManoPiuInBasso().posizioneRiferimento.y + manoSinistra.distanzaSaltoMano);

                impostazioniMano = ImpostazioniMano.ManiOpposte;

                PrendiManoPiuInBasso().distanzaRispettoAlPiolo = 0f;
                PrendiManoPiuInAlto().distanzaRispettoAlPiolo = manoSinistra.distanzaSaltoMano;

                PrendiManoPiuInAlto().distanzaRispettoAlPiolo += PrendiManoPiuInAlto().distanzaSaltoMano;

                PrendiManoPiuInAlto().arrivata = true;
                PrendiManoPiuInAlto().SetAltezza(PrendiManoPiuInAlto().distanzaSaltoMano);

                impostazioniMano = ImpostazioniMano.ManiOpposte;
            }
            else
            {
                PrendiManoPiuInAlto().PerArrivo(PrendiManoPiuInAlto().posizioneRiferimento.y);
                PrendiManoPiuInBasso().PerArrivo(PrendiManoPiuInAlto().posizioneRiferimento.y - manoSinistra.distanzaSaltoMano);

                impostazioniMano = ImpostazioniMano.ManiOpposte;

                PrendiManoPiuInAlto().distanzaRispettoAlPiolo = +manoSinistra.distanzaSaltoMano;
                PrendiManoPiuInBasso().distanzaRispettoAlPiolo = +manoSinistra.distanzaSaltoMano;

                PrendiManoPiuInBasso().distanzaRispettoAlPiolo += PrendiManoPiuInAlto().distanzaSaltoMano;

                PrendiManoPiuInBasso().arrivata = true;
                PrendiManoPiuInBasso().SetAltezza(PrendiManoPiuInAlto().distanzaSaltoMano);

                impostazioniMano = ImpostazioniMano.ManiOpposte;
            }
        }

        coroutinePostSalto = null;
    }

    public void Appenditi()
    {
        if (canTap == false)
            return;

        vibrationManager.VibrazioneBreve(0);

        impostazioniMano = ImpostazioniMano.ManiOpposte;

        // The new reference is one sprite width left and about 0.71 sprite heights, plus a random
        // 1 to 1.5, below the centre, corrected by the current rung offset. The false flag skips
        // the death-position snap.
        PrendiManoPiuInBasso(false).posizioneRiferimento = posizioneAttuale - new Vector3(PrendiManoPiuInBasso(false).boundsSpriteMano.size.x, (PrendiManoPiuInBasso(false).boundsSpriteMano.size.y - (PrendiManoPiuInBasso(false).boundsSpriteMano.size.y / 3.5f)) + Random.Range(1f, 1.5f) - PrendiManoPiuInBasso(false).distanzaRispettoAlPiolo, 0);

        PrendiManoPiuInBasso(false).distanzaRispettoAlPiolo = 0;

        PrendiManoPiuInBasso(false).SetAltezza(0);
        PrendiManoPiuInAlto(false).SetAltezza(0);

        impostazioniMano = ImpostazioniMano.ManiOpposte;

        PrendiManoPiuInBasso(false).distanzaRispettoAlPiolo = +manoDestra.distanzaMassimaRispettoAlPiolo;
        PrendiManoPiuInAlto(false).distanzaRispettoAlPiolo = -manoDestra.distanzaMassimaRispettoAlPiolo;
    }

    public void ScambiaMani(bool controllaSePossibile = true)
    {
        if (canTap == false)
            return;

        if (stato == StatoGiocatore.Elettrizzato)
            return;

        if (controllaSePossibile)
        {
            // The swap is refused when the lower hand cannot touch and the upper reference is more
            // than 0.25 below the current checkpoint's local y.
            if (!PrendiManoPiuInBasso().possibileToccare && PrendiManoPiuInAlto().posizioneRiferimento.y < controllerLivello.checkpointAttuale.t.localPosition.y - .25f)
                return;

            // The swap is also refused if the upper reference would sit less than two thirds of a
            // sprite height above the lower hand, or while its extension is still running.
            if (PrendiManoPiuInAlto().posizioneRiferimento.y < (PrendiManoPiuInBasso().posizioneAttuale.y + (PrendiManoPiuInBasso().boundsSpriteMano.size.y / 1.5f)) || PrendiManoPiuInAlto().estensioneAncoraInCorso)
                return;
        }

        vibrationManager.VibrazioneBreve(0);

        // Rage mode still vibrates, but it skips the swap and the combo count.
        if (isRageMode)
            return;

        AumentaCombo();

        impostazioniMano = ImpostazioniMano.ManiOpposte;

        PrendiManoPiuInAlto().SetAltezza(0);

        Vector3 temp = PrendiManoPiuInAlto().posizioneRiferimento;

        // Both new references use the old upper hand's x. The lower hand's new y at 1208 depends
        // on the value written here, so the two assignments must keep this order.
        PrendiManoPiuInAlto().posizioneRiferimento = new Vector3(temp.x, PrendiManoPiuInBasso(false).posizioneRiferimento.y + PrendiManoPiuInBasso(false).boundsSpriteMano.size.y-.125f - PrendiManoPiuInAlto().distanzaRispettoAlPiolo, 0);

        PrendiManoPiuInBasso().SetAltezza(0);

        PrendiManoPiuInBasso().posizioneRiferimento = new Vector3(temp.x, PrendiManoPiuInAlto(false).posizioneRiferimento.y - PrendiManoPiuInAlto(false).boundsSpriteMano.size.y+.125f + PrendiManoPiuInBasso().distanzaRispettoAlPiolo, 0);

        // If the upper hand's centre ends below the checkpoint, the swap counts as leaving the
        // checkpoint. Otherwise it counts as a powerup use.
        if (PrendiManoPiuInAlto().posizioneRiferimento.y + PrendiManoPiuInAlto().boundsSpriteMano.size.y / 2f < controllerLivello.checkpointAttuale.t.position.y)
        {
            PowerupManager.Instance.ScambioUsciteDaCheckpoint();
        }
        else
            PowerupManager.Instance.UsoPowerup();
    }

    public void SparaRazzo(Direzione lato)
    {
        if (canTap == false)
            return;

        vibrationManager.VibrazioneBreve(1);

        if (lato == Direzione.Destra)
        {
            controllerLanciaRazzi.PegasoLanciaRazzo(0);

            manoDestra.SetRotazione(0f);

            // The firing hand moves a tenth of a sprite width off centre at the lower hand's
            // height. The other hand keeps its height.
            manoDestra.posizioneRiferimento = new Vector3(manoDestra.boundsSpriteMano.size.x / 10, PrendiManoPiuInBasso().posizioneRiferimento.y, 0);
            manoSinistra.posizioneRiferimento = new Vector3(-(manoSinistra.boundsSpriteMano.size.x / 10), manoSinistra.posizioneRiferimento.y, 0);
        }
        else if (lato == Direzione.Sinistra)
        {
            controllerLanciaRazzi.PegasoLanciaRazzo(1);

            manoSinistra.SetRotazione(0f);

            manoSinistra.posizioneRiferimento = new Vector3(-(manoSinistra.boundsSpriteMano.size.x / 10), PrendiManoPiuInBasso().posizioneRiferimento.y, 0);
            manoDestra.posizioneRiferimento = new Vector3(manoDestra.boundsSpriteMano.size.x / 10, manoDestra.posizioneRiferimento.y, 0);
        }

        PrendiManoPiuInBasso().distanzaRispettoAlPiolo = 0;
        PrendiManoPiuInAlto().distanzaRispettoAlPiolo = 0;

        PrendiManoPiuInAlto().SetAltezza(-(PrendiManoPiuInAlto().boundsSpriteMano.size.y - (PrendiManoPiuInAlto().boundsSpriteMano.size.y / 3.5f)), true);
        PrendiManoPiuInBasso().SetAltezza(-(PrendiManoPiuInBasso().boundsSpriteMano.size.y - (PrendiManoPiuInBasso().boundsSpriteMano.size.y / 3.5f)), true);

        impostazioniMano = ImpostazioniMano.ManiOpposte;

        // The ±10 offsets apply under ManiOpposte, so the physically upper hand receives +10.
        PrendiManoPiuInBasso().distanzaRispettoAlPiolo = 10f;
        PrendiManoPiuInAlto().distanzaRispettoAlPiolo = -10f;

        StartCoroutine(TolgoSalvataggio());

        IEnumerator TolgoSalvataggio()
        {
            // Waits one frame, so StopScambioUsciteDaCheckpoint runs after anything triggered in
            // the same frame as the shot.
            yield return null;

            PowerupManager.Instance.StopScambioUsciteDaCheckpoint();
        }
    }

    public void Shimmy(DirezioneShimmy direzione)
    {
        if (canTap == false)
            return;

        vibrationManager.VibrazioneBreve(1);

        // The vertical shimmy gives the upper hand +max and the lower hand -max, the reverse of
        // Sali.
        if (direzione == DirezioneShimmy.Verticale)
        {
            manoSinistra.SetAltezza(0f);
            manoDestra.SetAltezza(0f);

            impostazioniMano = ImpostazioniMano.ManiOpposte;

            PrendiManoPiuInAlto().distanzaRispettoAlPiolo = +manoDestra.distanzaMassimaRispettoAlPiolo;
            PrendiManoPiuInBasso().distanzaRispettoAlPiolo = -manoDestra.distanzaMassimaRispettoAlPiolo;
        }
        else if (direzione == DirezioneShimmy.Orizzontale)
        {
            manoDestra.SetAltezza(0f);
            manoSinistra.SetAltezza(0f);

            manoDestra.distanzaRispettoAlPiolo = -manoDestra.spostamentoOrizzontale;
            manoSinistra.distanzaRispettoAlPiolo = -manoSinistra.spostamentoOrizzontale;
        }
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

    public void SetElettrizzato(bool valore)
    {
        CambiaStato(valore ? StatoGiocatore.Elettrizzato : StatoGiocatore.Normale);
    }

    public void SetEsploso(float delay = 0f, float velocita = 1f)
    {
        ParticleSystem.MainModule moduloPrincipale = particelleEsplosione.main;
        // This speed stays on the particle system for all later explosions until it is set again.
        moduloPrincipale.simulationSpeed = velocita;

        StartCoroutine(EsplodiDopoRitardo());

        IEnumerator EsplodiDopoRitardo()
        {
            // The delay is in scaled game time.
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
