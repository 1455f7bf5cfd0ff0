/*
 * Models one ladder rung whose behaviour depends on dati.tipo. A set of serializable module
 * objects holds the per-type scene references and state, and the rung passes touch and release
 * events to the module that matches its type. ControllerLivello calls Inizializza first, which
 * binds every module back to this rung and resets the list of hands; from then on Toccato and
 * Lasciato keep maniSulPiolo in step with the hands gripping the rung. Update ticks the spiked
 * module and reveals a ghost rung when the player comes near, while the rocket, electric and
 * broken-rung effects run on tweens, coroutines and delayed destroys started from the touch path.
 * OnValidate copies editor data from a parent Documento or DocumentoCrea into dati.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.NiceVibrations;
using UnityEngine;

using TMPro;
using Random = UnityEngine.Random;

public class Piolo : MonoBehaviour {
    /// <summary>
    /// Set by Inizializza; Update reads controller.giocatore to measure the player's distance for
    /// ghost rungs.
    /// </summary>
    public ControllerLivello controller;
    [ReadOnly] public bool toccato; // Questa variabile dice se il piolo è stato toccato da almeno una delle due mani, quindi sarà sempre vero oppure falso.
    /// <summary>
    /// Hands currently gripping the rung, in touch order. Toccato appends without checking for
    /// duplicates and Lasciato removes one occurrence, so the count stays right only while each
    /// touch is paired with one release. InizializzaModuli replaces it with a fresh empty list.
    /// </summary>
    [ReadOnly] public List<Mano> maniSulPiolo;
    [Header("Collisore")]
    public BoxCollider		collisore;

    // INIZIO CODICE BOTTONE SERIALIZZATORE JSON
    [ButtonInspector]
    [SerializeField] private bool inspector_bottone_48;
    [LineHorizontalStackable("Serializza json")][SerializeField] private bool inspector_lineaOrizzontale_131;
    // FINE CODICE BOTTONE SERIALIZZATORE JSON

    public DatiPiolo  dati;

    [Header("Grafica dietro al piolo")]
    public SpriteRenderer imgDietro;     // Immagine dietro all'ultimo piolo preso dalla mano
    public Sprite spriteRosa;

    [Header("Teletrasporto")]
    public TipoPunti tipoPunti;          // Di quanti pioli sposta le mani il piolo teletrasporto

    #region MODULI
    /// <summary>
    /// Every module below is serialized on each rung whatever its type. InizializzaModuli binds all
    /// thirteen, and Toccato, Lasciato and Update then drive only the module that matches
    /// dati.tipo.
    /// </summary>
    [Space][Colorato(FontStyle.Bold, Colori.Giallo)] [EnableIf("piolo.IsMezzo")]
    public ModuloMezzo moduloMezzo;
    
    [Space(10)][Colorato(FontStyle.Bold, Colori.Azzurro)] [EnableIf("piolo.IsElettrico")]
    public ModuloElettrico moduloElettrico;
    
    [Space][Colorato(FontStyle.Bold, Colori.Marrone)] [EnableIf("piolo.IsSpezzato")]
    public ModuloSpezzato moduloSpezzato;

    [Space][Colorato(FontStyle.Bold, Colori.Orrendo)] [EnableIf("piolo.IsIncandescente")]
    public ModuloIncandescente moduloIncandescente;
    
    [Space][Colorato(FontStyle.Bold, Colori.Rosso)] [EnableIf("piolo.IsMobile")]
    public ModuloMobile moduloMobile;

    [Space][Colorato(FontStyle.Bold, Colori.Azzurro)] [EnableIf("piolo.IsGhiacciato")]
    public ModuloGhiaccio moduloGhiacciato;
    
    [Space][Colorato(FontStyle.Bold, Colori.Arancione)] [EnableIf("piolo.IsSalterino")]
    public ModuloSalterino moduloSalterino;
    
    [Space][Colorato(FontStyle.Bold, Colori.VerdeScuro)] [EnableIf("piolo.IsRazzo")]
    public ModuloRazzo moduloRazzo;
    
    [Space][Colorato(FontStyle.Bold, Colori.VerdeOrrendo)] [EnableIf("piolo.IsGhost")]
    public ModuloGhost moduloGhost;
    
    [Space][Colorato(FontStyle.Bold, Colori.Grigio)] [EnableIf("piolo.IsMagnetico")]
    public ModuloMagnetico moduloMagnetico;

    [Space][Colorato(FontStyle.Bold, Colori.Indigo)] [EnableIf("piolo.IsTeletrasporto")]
    public ModuloTeletrasporto moduloTeletrasporto;
    
    [Space][Colorato(FontStyle.Bold, Colori.MattBrownScuro)] [EnableIf("piolo.IsInvertito")]
    public ModuloInvertito moduloInvertito;

    [Space][Colorato(FontStyle.Bold, Colori.Purple)] [EnableIf("piolo.IsSpinato")]
    public ModuloSpinato moduloSpinato;
    #endregion

    // INIZIO CAMPI CASUALI
    private float timer;
    private float timerOffset;
    // FINE CAMPI CASUALI

    // INIZIO FUNZIONI TIPO PIOLO
    public bool IsNormale(){         return dati.tipo == TipoPiolo.Normale;}

    /// <summary>
    /// Each predicate compares dati.tipo with one enum member, so at most one of them is true at a
    /// time, and none for other members such as JselfFlessibile.
    /// </summary>
    public bool IsMezzo() {          return dati.tipo == TipoPiolo.Mezzo;}
    public bool IsElettrico() {      return dati.tipo == TipoPiolo.Elettrico;}
    public bool IsSpezzato(){        return dati.tipo == TipoPiolo.Spezzato;}
    public bool IsIncandescente() {  return dati.tipo == TipoPiolo.Incandescente;}
    public bool IsMobile(){          return dati.tipo == TipoPiolo.Mobile;}
    public bool IsGhiacciato() {     return dati.tipo == TipoPiolo.Ghiacciato;}
    public bool IsSalterino() {      return dati.tipo == TipoPiolo.Salterino;}
    public bool IsRazzo() {          return dati.tipo == TipoPiolo.Razzo;}
    public bool IsGhost() {          return dati.tipo == TipoPiolo.Ghost;}
    public bool IsMagnetico() {      return dati.tipo == TipoPiolo.Magnetico;}
    public bool IsTeletrasporto() {  return dati.tipo == TipoPiolo.Teletrasporto;}
    public bool IsInvertito() {      return dati.tipo == TipoPiolo.Invertito;}
    public bool IsSpinato() {        return dati.tipo == TipoPiolo.Spinato;}
    // FINE FUNZIONI TIPO PIOLO


    // INIZIO INIZIALIZZAZIONE SPECIFICA
    public void Inizializza(ControllerLivello controller, DatiPiolo dati = null) {   // Chiamata da ControllerLivello all'avvio del gioco.
        // A null dati keeps the value serialized in the inspector. A non-null one replaces it
        // before the modules are bound, so module setup already sees the new lato, latoCentrale
        // and movimento.
        this.controller = controller;
        if (dati != null) this.dati = dati;
        InizializzaModuli();
    }

    /// <summary>
    /// Binds all thirteen modules to this rung whatever dati.tipo is, so their serialized
    /// references must be assigned on every rung: ModuloElettrico reads particelle.emission,
    /// ModuloRazzo reads scrittaSecondi.color, and the mobile and ice modules position their
    /// blocks. Salterino, Teletrasporto and Invertito have no Inizializza of their own and use
    /// Modulo's. It also empties maniSulPiolo, so calling it again mid-game forgets any hands
    /// already gripping.
    /// </summary>
    private void InizializzaModuli() {
        maniSulPiolo = new List<Mano>();
        moduloMezzo      .Inizializza(this);
        moduloElettrico  .Inizializza(this);
        moduloSpezzato   .Inizializza(this);
        moduloIncandescente.Inizializza(this);
        moduloMobile     .Inizializza(this);
        moduloGhiacciato .Inizializza(this);
        moduloSalterino  .Inizializza(this);
        moduloRazzo      .Inizializza(this);
        moduloGhost      .Inizializza(this);
        moduloMagnetico  .Inizializza(this);
        moduloTeletrasporto.Inizializza(this);
        moduloInvertito.Inizializza(this);
        moduloSpinato   .Inizializza(this);
    }

    // FINE INIZIALIZZAZIONE SPECIFICA

    public float Posizione() {   // Calcolo dell'altezza in percentuale mappata tra 0 e 1 a seconda della posizione fisica del piolo nel mondo.
                                 // 0 = Completamente in alto, 1 = Completamente in basso.
        float altezzaInMetri = transform.localPosition.y;
        float minimo         = dati.posizioneOrigineDelPiolo;
        float massimo        = dati.posizioneSospensioneDelPiolo;
        // Linear map between the two heights stored in dati: with origin 0 and suspension 2, a
        // local y of 0.5 gives 0.25. Heights outside the range give values below 0 or above 1.
        // Equal bounds make this a float division by zero, which yields Infinity or NaN rather
        // than an exception.
        return (altezzaInMetri - minimo) / (massimo - minimo);
    }

    /// <summary>
    /// Only the spiked module needs a per-frame tick. The other modules' Update methods are never
    /// called from here; a ghost rung appears once the player comes within its distanzaComparsa.
    /// </summary>
    private void Update() {
        if (IsSpinato()) {
            moduloSpinato.Update();
        }
        // apparso is set by Appari, so the reveal fires once. With distanzaComparsa 3, the first
        // frame the player is within 3 units triggers the sound and particles, and later frames
        // skip the distance check.
        if (IsGhost() && !moduloGhost.apparso && Vector3.Distance(controller.giocatore.posizioneAttuale, transform.position) <= moduloGhost.distanzaComparsa) {
            moduloGhost.Appari();
        }
    }

    #region MODULO ELETTRICO

    /// <summary>
    /// Turns the electric effects on or off together, and fires a haptic only when turning on. The
    /// emission module is a handle onto the particle system, so writing rateOverTime on it changes
    /// the live emitter. Turning off restores the rate cached by ModuloElettrico.Inizializza, which
    /// therefore has to have run first. The audio source may be absent, hence the null-conditional
    /// calls.
    /// </summary>
    private void SetElettrizzato(bool valore) {
        moduloElettrico.elettrizzato = valore;
        if (moduloElettrico.elettrizzato) {
            moduloElettrico.moduloParticelle.rateOverTime   =  30;
            moduloElettrico.bloom                          .SetActive(true);
            moduloElettrico.particelle                     .Play();
            moduloElettrico.audioSource?                   .Play();
            MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
        }
        else {
            moduloElettrico.moduloParticelle.rateOverTime   = moduloElettrico.emissioneParticelleIniziale;
            moduloElettrico.bloom                          .SetActive(false);
            moduloElettrico.particelle                     .Stop();
            moduloElettrico.audioSource?                   .Stop();
        }
    }
    #endregion

    #region MODULO RAZZO

    /// <summary>
    /// Waits the same delay the compression tween lasts, then cancels the tween, leaving the
    /// container at whatever scale the last update set.
    /// </summary>
    private IEnumerator PartenzaRazzoCoroutine(Mano mano, Tween tweenCompressioneRazzo) {
        yield return new WaitForSeconds(moduloRazzo.delay);
        tweenCompressioneRazzo.Cancella();
    }

    /// <summary>
    /// Guarded by esploso so it runs once per rung. It halts the speedometer, the whistle, the
    /// swing and any movement tween (which may be unset, hence ?.), and restores the container to
    /// unit scale so no launch squash remains. It then swaps the smoke for explosion particles and
    /// fires two haptics.
    /// </summary>
    public void RazzoEsplodi() {
        if (!moduloRazzo.esploso) {
            moduloRazzo.esploso = true;

            moduloRazzo.scalaTachimetro.SetIsPlaying(false);
            moduloRazzo.audioSourceSibilo                .Stop();
            moduloRazzo.oscillazioneRazzo                .enabled = false;
            moduloRazzo.GetTweenMovimento()              ?.Pausa();
            moduloRazzo.containerRazzo.transform.localScale = new Vector3(1, 1, 1);
            AudioManager.Instance.Play(moduloRazzo.suonoEsplosione);

            moduloRazzo.particelleFumo.Stop();
            moduloRazzo.particelleEsplosione.Play();

            MMVibrationManager.Haptic(HapticTypes.Failure);
            MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
        }
    }
    
    /// <summary>
    /// Starts the launch compression. The tween drives the scale through ComprimiRazzo, and the coroutine
    /// stops the tween after moduloRazzo.delay seconds.
    /// </summary>
    public void PartenzaRazzo(Mano mano) {
        // The tween drives valore from 0 to 1 over moduloRazzo.delay, and ComprimiRazzo turns each
        // step into a squash of up to 40 percent.
        Tween tweenCompressioneRazzo = LorrariaTween.Valore(moduloRazzo.containerRazzo, 0f, 1f, moduloRazzo.delay).SetOnUpdate((float valore) => ComprimiRazzo(valore));
        StartCoroutine(PartenzaRazzoCoroutine(mano, tweenCompressioneRazzo));
        return;

        // At valore 0.5 the scale is (0.8, 1.2, 1) and at 1 it reaches (0.6, 1.4, 1): narrower and
        // taller by the same amount.
        float ComprimiRazzo(float valore) {
            moduloRazzo.containerRazzo.transform.localScale = new Vector3(1 - valore * 0.40f, 1 + valore * 0.40f, 1);
            return valore;
        }
    }
    #endregion


    #region FUNZIONE POTERE ELEMENTARE PIOLO
    /// <summary>
    /// Runs for each hand that grabs the rung. The hand is recorded and toccato set before any
    /// type-specific work, so both stay set even if a module throws. The catch logs the error and
    /// skips the remaining steps, including the achievement update.
    /// </summary>
    public void Toccato(Mano mano) {
        try {
            toccato = true;
            maniSulPiolo.Add(mano);

            // Half rung: re-seats the block on the side given by dati.lato.
            if (IsMezzo()) {
                moduloMezzo.MettiLatoGiusto();
                moduloMezzo.Inizializza(this);
            }

            if (IsSpezzato()) {
                moduloSpezzato.Spezza(mano.tipoMano);
                moduloSpezzato.Inizializza(this);
                toccato = false;        // Per non far spostare il piolo con la sua mano.
            }

            // Electric rung: canElettrizzare decides whether the grab switches the effects on or
            // forces them off.
            if (IsElettrico()) {
                SetElettrizzato(moduloElettrico.canElettrizzare);
            }

            // Mobile rung: rebinding re-seats both plunger blocks on the dati.lato side at every
            // grab.
            if (IsMobile()) {
                moduloMobile.Inizializza(this);
            }

            // Rocket: the countdown starts only on the first grab. isCountdownAttivo is not
            // cleared here, so later grabs by either hand just rebind the module.
            if (IsRazzo()) {
                if (!moduloRazzo.isCountdownAttivo && !moduloRazzo.isPartito) {
                    moduloRazzo.isCountdownAttivo = true;
                    PartenzaRazzo(mano);
                }
                moduloRazzo.Inizializza(this);
            }

            if (IsMagnetico()) {
                moduloMagnetico.Inizializza(this);
            }

            if (IsInvertito()) {
                moduloInvertito.Toccato();
            }

            // Counts one climbed rung per call, so a rung grabbed by both hands counts twice.
            Controller.Instance?.achievementManager.ControllaAchievement(EventoAchievement.PioloScalato, 1);
        }
        catch (Exception e) {
            Debug.LogError($"{e.Message}\n{e.StackTrace}");
        }
    }

    /// <summary>
    /// Undoes Toccato for one hand but leaves toccato unchanged. As in Toccato, any exception is
    /// logged and stops the remaining steps, including the haptic.
    /// </summary>
    public void Lasciato(Mano mano) {
        try {
            maniSulPiolo.Remove(mano);

            // The electric effects switch off as soon as any hand lets go, even if the other hand
            // still holds the rung.
            if (IsElettrico())                          SetElettrizzato(false);
            
            // Mobile: the plunger state is reset only once the last hand has left.
            if (IsMobile() && maniSulPiolo.Count == 0) {
                moduloMobile.bloccato = false;
                moduloMobile.MettiLatoGiusto();
                moduloMobile.SetMovimento(false);

                // Parte dell'animazione che, appena si lascia, fa ritornare la posizione del piolo (locale)
                // in posizione (0, 0, z) dove z è la posizione attuale del piolo.
                Transform pivot = moduloMobile.stantuffoDX.transform.parent;
                // Cancelling first stops any running tween on the pivot from overwriting the reset
                // below.
                LorrariaTween.Cancella(pivot.gameObject);

                pivot.localPosition = new Vector3(0, 0, moduloMobile.stantuffoDX.transform.parent.localPosition.z);
                pivot.localRotation = Quaternion.identity;
            }

            // Rocket: resumes the movement tween, if one has been set, and rebinds the module.
            if (IsRazzo()) {
                moduloRazzo.GetTweenMovimento()?.PlayTween();
                moduloRazzo.Inizializza(this);
            }

            if (IsMagnetico()) {
                moduloMagnetico.Inizializza(this);
            }
            
            MMVibrationManager.Haptic(HapticTypes.MediumImpact);
        }
        catch (Exception e) {
            Debug.LogError($"{e.Message}\n{e.StackTrace}");
        }
    }

    /// <summary>
    /// Lists the nine types that allow hands to swap. Every other type, including Salterino, Ghost,
    /// Teletrasporto, Invertito and Spinato, returns false.
    /// </summary>
    public bool PuoScambiareMani() {
        return (IsNormale() || IsMezzo() || IsIncandescente() || IsElettrico() || IsSpezzato() || IsGhiacciato() || IsRazzo() || IsMagnetico() || IsMobile());
    }

    private void DisattivaCollider() {                  // Utile quando il piolo sta per andare verso una mano, disattivando il collider evitiamo che se uscito dalla collider letterale 
                                                        // viene scambiato per turno tra due mani.
        collisore.enabled = false;
    }
    #endregion

    // INIZIO BOTTONI
    private void OnValidate() {
        // Runs in the editor when inspector values change. With a Documento parent, the type comes
        // from documento.tipi at documento.indice. That entry is used as an index into the
        // TipoPiolo values, so it must lie within the enum's range.
        if (GetComponentInParent<Documento>()) {
            var documento = GetComponentInParent<Documento>();
            Array values = Enum.GetValues(typeof(TipoPiolo));
            Inspector.Attivo(documento.tipi!= null, () => {
                dati.tipo = (TipoPiolo)values.GetValue(documento.tipi[documento.indice]);
            });

            // Each following call pairs a type check with the parameters that type reads, copied
            // from documento.dati. Each check is evaluated only after the call before it returns,
            // so it sees the dati.tipo that call left.
            Inspector.Attivo(dati.tipo == TipoPiolo.JselfFlessibile, () => {
                dati.frequenzaSelf  = documento.dati.frequenzaSelf;
                dati.ampiezzaSelf   = documento.dati.ampiezzaSelf;
                dati.dampingSelf    = documento.dati.dampingSelf;
                dati.delaySelf      = documento.dati.delaySelf;
                dati.bounceMolla    = documento.dati.bounceMolla;
                dati.toleranza      = documento.dati.toleranza;
                dati.bounce         = documento.dati.bounce;
                dati.damping        = documento.dati.damping;
                dati.delay          = documento.dati.delay;
                dati.impatto        = documento.dati.impatto;
            });
            
            Inspector.Attivo(dati.tipo == TipoPiolo.Magnetico, () => {
                dati.distanzaMagnete = documento.dati.distanzaMagnete;
            });
            
            Inspector.Attivo(dati.tipo == TipoPiolo.Teletrasporto, () => {
                dati.distanzaTeletrasporto = documento.dati.distanzaTeletrasporto;
            });
            
            Inspector.Attivo(dati.tipo == TipoPiolo.Invertito, () => {
                dati.distanzaInvertito = documento.dati.distanzaInvertito;
            });
        }
        // With a DocumentoCrea parent, the shared fields, including dati.tipo, come from
        // documentoCrea.dati. The type checks below are evaluated only after that call returns, so
        // they see whatever type it left in dati.
        if (GetComponentInParent<DocumentoCrea>()) {
            var documentoCrea = GetComponentInParent<DocumentoCrea>();
            Inspector.Attivo(documentoCrea.dati != null, () => {
                dati.longevitaAnimazione                      = documentoCrea.dati.longevitaAnimazione;
                dati.tipo                                = documentoCrea.dati.tipo;

                dati.prezzo                                   = documentoCrea.dati.prezzo;
                dati.posizioneOrigineDelPiolo                 = documentoCrea.dati.posizioneOrigineDelPiolo;
                dati.posizioneSpezzataDelPiolo                = documentoCrea.dati.posizioneSpezzataDelPiolo;
                dati.posizioneSospensioneDelPiolo             = documentoCrea.dati.posizioneSospensioneDelPiolo;
                dati.distanzaMaxDelPiolo                      = documentoCrea.dati.distanzaMaxDelPiolo;
                
                dati.velocitaDaTastoAMano                     = documentoCrea.dati.velocitaDaTastoAMano;
                dati.velocitaTornaPosizioneOriginaria         = documentoCrea.dati.velocitaTornaPosizioneOriginaria;
            });
            Inspector.Attivo(dati.tipo == TipoPiolo.JselfFlessibile, () => {
                dati.frequenzaSelf  = documentoCrea.dati.frequenzaSelf;
                dati.ampiezzaSelf   = documentoCrea.dati.ampiezzaSelf;
                dati.dampingSelf    = documentoCrea.dati.dampingSelf;
                dati.delaySelf      = documentoCrea.dati.delaySelf;
                dati.bounceMolla    = documentoCrea.dati.bounceMolla;
                dati.toleranza      = documentoCrea.dati.toleranza;
                dati.bounce         = documentoCrea.dati.bounce;
                dati.damping        = documentoCrea.dati.damping;
                dati.delay          = documentoCrea.dati.delay;
                dati.impatto        = documentoCrea.dati.impatto;
            });
            
            Inspector.Attivo(dati.tipo == TipoPiolo.Magnetico, () => {
                dati.distanzaMagnete = documentoCrea.dati.distanzaMagnete;
            });
            
            Inspector.Attivo(dati.tipo == TipoPiolo.Teletrasporto, () => {
                dati.distanzaTeletrasporto = documentoCrea.dati.distanzaTeletrasporto;
            });
            
            Inspector.Attivo(dati.tipo == TipoPiolo.Invertito, () => {
                dati.distanzaInvertito = documentoCrea.dati.distanzaInvertito;
            });
        }
    }
    // FINE BOTTONI
    #region MODULI

    #region CLASSI MODULI

    public class Modulo {
        /// <summary>
        /// Back-reference to the owning rung, set by Inizializza; the module helpers read dati
        /// through it.
        /// </summary>
        [HideInInspector] public Piolo pioloDiAppartenenza;

        /// <summary>
        /// Subclass Inizializza methods hide this one rather than overriding it, so the version
        /// that runs depends on the static type of the reference used to call it.
        /// </summary>
        public void Inizializza(Piolo pioloDiAppartenenza) {
            this.pioloDiAppartenenza = pioloDiAppartenenza;
        }

        /// <summary>
        /// No-op by default. Only ModuloSpinato overrides it, and Piolo.Update calls it only on
        /// spiked rungs.
        /// </summary>
        public virtual void Update() { }
    }

    [Serializable]
	public class ModuloMezzo : Modulo {
        public Transform blocco;
        public void Inizializza(Piolo piolo) {
            base.Inizializza(piolo);
        }
        
        public bool IsDestra() {
            return pioloDiAppartenenza.dati.lato == DatiPiolo.Lato.Destra;
        }
        
        public bool IsSinistra() {
            return pioloDiAppartenenza.dati.lato == DatiPiolo.Lato.Sinistra;
        }

        public void MettiLatoGiusto() {
            // Any lato other than Destra, not only Sinistra, puts the block 0.002 to the left.
            blocco.transform.localPosition = IsDestra() ? new Vector3(+0.002f, 0, 0) : new Vector3(-0.002f, 0, 0);
        }
    }

    [Serializable]
	public class ModuloElettrico : Modulo {
        public bool                 elettrizzato;
        [Tooltip("False se ogni tanto deve elettrizzarsi da solo")] public bool canElettrizzare;
        public ParticleSystem       particelle;
        public GameObject           bloom;
        [Tooltip("x = tempo minimo, y = tempo massimo")] public Vector2 intervalloTempo;
        public AudioSource          audioSource;
        /// <summary>
        /// Both values are cached in Inizializza from particelle. emissioneParticelleIniziale keeps
        /// the starting constant rate so SetElettrizzato can restore it after boosting the rate to
        /// 30.
        /// </summary>
        [HideInInspector] public         ParticleSystem.EmissionModule moduloParticelle;
        [HideInInspector] public         float emissioneParticelleIniziale;
        [HideInInspector][SerializeReference] public Tween tweenAudioSource;
        public void Inizializza(Piolo piolo) {
            base.Inizializza(piolo);
            moduloParticelle                = particelle.emission;
            emissioneParticelleIniziale     = moduloParticelle.rateOverTime.constant;
        }
    }

    [Serializable]
	public class ModuloSpezzato : Modulo {
        public Transform            piolo;
        public GameObject           pezzoDaRompere;
        public AudioClip            suonoSpezzato;
        public AnimationCurve       curvaSpezzato;
        public Collider             colliderSpezzato;
        public ParticleSystem       particelle;

        [HideInInspector] public bool spezzato;
        [ButtonInspector]
        [SerializeField] private bool inspector_bottone_198;
        
        public bool IsDestra() {
            return pioloDiAppartenenza.dati.lato == DatiPiolo.Lato.Destra;
        }
        
        public bool IsSinistra() {
            return pioloDiAppartenenza.dati.lato == DatiPiolo.Lato.Sinistra;
        }
        
        /// <summary>
        /// Same side rule as the half rung, with a 0.0025 offset.
        /// </summary>
        public void MettiPezzoAlLatoGiusto() {
            pezzoDaRompere.transform.localPosition = IsDestra() ? new Vector3(+0.0025f, 0, 0) : new Vector3(-0.0025f, 0, 0);
        }

        public void Inizializza(Piolo piolo) {
            base.Inizializza(piolo);
        }

        /// <summary>
        /// Runs once per rung thanks to spezzato. The piece is unparented so it outlives the rung,
        /// which is destroyed two seconds later. After a 0.7 s shake the piece moves by minus
        /// Costanti.distanzaPioliX along world z over 2 s and then destroys itself. The break sound
        /// plays at the particles when a clip is set.
        /// </summary>
        public void Spezza(TipoMano mano) {
            if (!spezzato) {
                spezzato = true;
                LorrariaTween.Shake(piolo.gameObject, 0.7f, 0.2f);
                pezzoDaRompere.transform.parent = null;
                Transform pezzo = pezzoDaRompere.transform;
                LorrariaTween.Shake(pezzo.gameObject, 0.7f, 0.2f);
                LorrariaTween.DelayedCall(pezzo.gameObject, () => {
                    LorrariaTween.MuoviZ(pezzo.gameObject, pezzo.position.z - Costanti.distanzaPioliX, 2).SetOnComplete(() => {
                        Destroy(pezzo.gameObject);
                    });
                    if (suonoSpezzato)
                        AudioManager.Instance.Play(this.suonoSpezzato, particelle.transform.position);
                }, 0.7f);
                particelle.Play();
                Destroy(pioloDiAppartenenza.gameObject, 2);
            }
        }
    }

    [Serializable]
	public class ModuloIncandescente : Modulo {
        public LookAt scriptBillboardBloom;
        public void Inizializza(Piolo piolo) {
            base.Inizializza(piolo);
        }
    }

    [Serializable]
	public class ModuloMobile : Modulo {
	    public StantuffoPioloMobile stantuffoDX;
	    public StantuffoPioloMobile stantuffoSX;
        /// <summary>
        /// Set by Blocca and cleared by Piolo.Lasciato when the last hand leaves.
        /// </summary>
        public bool bloccato;
        
        public bool IsCentraleSimmetrico() {
            return pioloDiAppartenenza.dati.movimento == DatiPiolo.MovimentoMobile.CentraleSimmetrico;
        }


        public void Blocca() {
            bloccato = true;
            stantuffoDX.Blocca(true);
            stantuffoSX.Blocca(true);
        }
        
        /// <summary>
        /// Destra offsets the left plunger's block by +0.002 and centres the right one. Any other
        /// lato offsets the right block by -0.002 and centres the left. Rotations are reset in both
        /// cases.
        /// </summary>
        public void MettiLatoGiusto() {
            if (pioloDiAppartenenza.dati.lato == DatiPiolo.Lato.Destra) {
                stantuffoSX.blocco.transform.localPosition = new Vector3(+0.002f, 0, 0);
                stantuffoSX.blocco.transform.localRotation = Quaternion.identity;
                stantuffoDX.blocco.transform.localPosition = Vector3.zero;
                stantuffoDX.blocco.transform.localRotation = Quaternion.identity;
                return;
            }
            stantuffoDX.blocco.transform.localPosition = new Vector3(-0.002f, 0, 0);
            stantuffoDX.blocco.transform.localRotation = Quaternion.identity;
            stantuffoSX.blocco.transform.localPosition = Vector3.zero;
            stantuffoSX.blocco.transform.localRotation = Quaternion.identity;
        }
        
        public void SetMovimento(bool valore) {
            stantuffoDX.SetMovimento(valore);
            stantuffoSX.SetMovimento(valore);
        }
        public void Inizializza(Piolo piolo) {
            base.Inizializza(piolo);
            stantuffoDX.Inizializza(piolo);
            stantuffoSX.Inizializza(piolo);
            stantuffoSX.blocco.transform.localRotation = Quaternion.identity;
            stantuffoDX.blocco.transform.localRotation = Quaternion.identity;
            MettiLatoGiusto();
        }
    }

    [Serializable]
	public class ModuloGhiaccio : Modulo {
        public enum Lato { Sinistra, Destra }
        public float            sogliaSputo;
        public AudioClip        suonoScivolone;
        public AudioClip        suonoSoffio;
        public Transform        blocco;
        public Transform        ghiaccio;
        public Transform        bombolaDx, bombolaSx;
        public bool             ghiaccioSputato;
        [ButtonInspector]
        [SerializeField] private bool inspector_bottone_501;

        /// <summary>
        /// Places the block on the side given by dati.lato as soon as the module is bound.
        /// </summary>
        public void Inizializza(Piolo piolo) {
            base.Inizializza(piolo);
            MettiGhiaccioAlLatoGiusto();
        }
        
        /// <summary>
        /// Plays the blow and slide clips together at the rung's transform.
        /// </summary>
        public void Suona() {
            AudioManager.Instance.Play(suonoSoffio, pioloDiAppartenenza.transform);
            AudioManager.Instance.Play(suonoScivolone, pioloDiAppartenenza.transform);
        }
        
        public bool IsDestra() {
            return pioloDiAppartenenza.dati.lato == DatiPiolo.Lato.Destra;
        }
        
        public bool IsSinistra() {
            return pioloDiAppartenenza.dati.lato == DatiPiolo.Lato.Sinistra;
        }
        
        public void MettiGhiaccioAlLatoGiusto() {
            blocco.transform.localPosition = IsDestra() ? new Vector3(+0.002f, 0, 0) : new Vector3(-0.002f, 0, 0);
        }

        public void SputaGhiaccio() {
            ghiaccioSputato = true;
        }
    }

    [Serializable]
	public class ModuloSalterino : Modulo {
        public AudioClip suonoSalto;
        public void Suona() {
            AudioManager.Instance.Play(suonoSalto, pioloDiAppartenenza.transform);
        }
    }

    [Serializable]
	public class ModuloRazzo : Modulo {
        [Tooltip("Tempo di attesa della detonazione.")] public float delay;
        [Tooltip("Il secondo iniziale per il countdown.")] public int valoreTachimetroIniziale;

        public TMP_Text             scrittaSecondi;
        public Scala                scalaTachimetro;
        public float                velocitaScalaTachimetro;
        public BloomLineRenderer    bloom;
        [Header("Volume Shaker")] public VolumeShaker volumeShaker;
        [HideInInspector] public bool isPartito;
        [HideInInspector] public bool isCountdownAttivo;
        [ReadOnly] public bool esploso;
        [HideInInspector] public Color coloreScrittaIniziale;
        public Color coloreScrittaFinale;
        public ParticleSystem particelleEsplosione, particelleRazzo, particelleFumo;
        public AudioSource audioSourceSibilo;
        public AudioClip suonoEsplosione;
        public float velocitaParticelleFumoIniziale, velocitaParticelleFumoFinale;
        public Pendolo oscillazioneRazzo;
        public float oscillazioneRazzoMassima, angoloOscillazioneRazzoMassima;
        public SquashStretch        scriptSquash;
        public AnimationCurve       curvaDecompressioneRazzo;
        public GameObject           containerRazzo;
        [HideInInspector] public int secondiInteri, oldSecondiInteri;
        [ReadOnly] public float timerVita, lifeTime;
        private Tween tweenMovimento;
        /// <summary>
        /// tweenMovimento stays null until SetTweenMovimento is called, which is why callers use ?.
        /// on the getter.
        /// </summary>
        public void SetTweenMovimento(Tween tween)	                     { tweenMovimento = tween;  }
        public Tween GetTweenMovimento()	                             { return tweenMovimento;   }
        
        /// <summary>
        /// Stores the label's current colour. Piolo.Toccato and Lasciato call this again on every
        /// rocket grab and release, so the colour is re-read each time.
        /// </summary>
        public void Inizializza(Piolo piolo) {
            base.Inizializza(piolo);
            coloreScrittaIniziale = scrittaSecondi.color;
        }
    }

    [Serializable]
	public class ModuloGhost : Modulo {
        public float                distanzaComparsa;
        public GameObject           pezzoSinistra, pezzoCentrale, pezzoDestra;
        public MeshRenderer         meshPezzoSinistra, meshPezzoCentrale, meshPezzoDestra;
        public ParticleSystem       particella;
        public AudioClip            suono;
        [ReadOnly] public bool      apparso;
        
        /// <summary>
        /// Only the Centro value of latoCentrale counts as central.
        /// </summary>
        public bool IsCentrale() {
            return pioloDiAppartenenza.dati.latoCentrale == DatiPiolo.LatoCentrale.Centro;
        }
        
        /// <summary>
        /// Does nothing on non-ghost rungs. Central ghosts spread the three pieces ±0.006 at height
        /// 0.001, and other ghosts use ±0.004 at height 0.002, with the right piece on the negative
        /// x side.
        /// </summary>
        public void MettiPezzoAlLatoGiusto() {
            if (pioloDiAppartenenza.IsGhost()) {
                if (IsCentrale()) {
                    pezzoDestra.transform.localPosition   = new Vector3(-0.006f, 0.001f, 0);
                    pezzoCentrale.transform.localPosition = new Vector3(0, 0.001f, 0);
                    pezzoSinistra.transform.localPosition = new Vector3(+0.006f, 0.001f, 0);
                    return;
                }
                
                pezzoDestra.transform.localPosition   = new Vector3(-0.004f, 0.002f, 0);
                pezzoCentrale.transform.localPosition = new Vector3(0, 0.002f, 0);
                pezzoSinistra.transform.localPosition = new Vector3(+0.004f, 0.002f, 0);
            }
        }

        public void Inizializza(Piolo piolo) {
            base.Inizializza(piolo);
            MettiPezzoAlLatoGiusto();
        }
        
        
        /// <summary>
        /// Sets apparso before playing the effects, so Piolo.Update stops checking the distance.
        /// </summary>
        public void Appari() {
            apparso = true;
            AudioManager.Instance.Play(suono, pioloDiAppartenenza.transform);
            particella.Play();
        }
    }

    [Serializable]
	public class ModuloMagnetico : Modulo {
        public LookAt scriptBillboardBloom;
        public SquashStretch scriptSquash;
        public Muovi scriptMuovi;
        public ParticleSystem particelleMovimento;
        public bool bloccato;

        public void Inizializza(Piolo piolo) {
            base.Inizializza(piolo);
        }
        
        /// <summary>
        /// Stops any tween on the Muovi object and marks the module blocked. The Muovi component
        /// stays enabled unless SetMovimento(false) is called.
        /// </summary>
        public void Blocca() {
            bloccato = true;
            LorrariaTween.Cancella(scriptMuovi.gameObject);
        }
        
        public void SetMovimento(bool valore) {
            scriptMuovi.enabled = valore;
        }
    }

    [Serializable]
	public class ModuloTeletrasporto : Modulo {
        public AudioClip suonoTeletrasporto;
        public void Suona() {
            AudioManager.Instance.Play(suonoTeletrasporto, pioloDiAppartenenza.transform);
        }
    }

    [Serializable]
	public class ModuloInvertito : Modulo {
        public ParticleSystem particella;
        public ParticleSystem fumoDestra, fumoSinistra;
        public AudioSource suonoIngranaggi;
        public AudioClip suonoBloccato;
        public Rotazione scriptRotazione;
        [HideInInspector] public bool usato;
        
        public void Toccato() {
            particella.Play();
            suonoIngranaggi?.Play();
        }
    }

    [Serializable]
	public class ModuloSpinato : Modulo {
	    public enum Lato { Sinistra, Destra }
        [Tooltip("E' la velocità con cui il pezzo cambia spine.")] public float sogliaCambiaSpine;
        public float velocitaAnimazione;
        public AudioSource suonoSpine;
        public Rotazione rotazione;
        public ParticleSystem particelle;
        public AnimationCurve curvaAnimazioneEntrata, curvaAnimazioneUscita;
        public GameObject[] spineDestra;
        public GameObject[] spineSinistra;
        [HideInInspector] public bool toccato;
        public Lato latoSpinato;
        /// <summary>
        /// Countdown to the next side switch, in seconds. It starts at 0, so the first Update
        /// switches at once.
        /// </summary>
        private float timer;

        public bool IsDestra() {
            return latoSpinato == Lato.Destra;
        }

        public bool IsSinistra() {
            return latoSpinato == Lato.Sinistra;
        }
        
        public void Inizializza(Piolo piolo) {
            base.Inizializza(piolo);
        }

        /// <summary>
        /// Counts timer down by the frame time, clamping negatives to 0. When it reaches 0 it
        /// reloads velocitaAnimazione, flips latoSpinato and animates the new side. The reload
        /// happens first so the spine tweens get a full period. With velocitaAnimazione 2, the side
        /// flips on the first frame and then about every 2 s.
        /// </summary>
        public override void Update() {
            base.Update();
            timer = timer < 0 ? 0 : timer - Time.deltaTime;
            if (timer <= 0) {
                timer = velocitaAnimazione;
                latoSpinato  = latoSpinato == Lato.Sinistra ? Lato.Destra : Lato.Sinistra;
                NascondiSpine(latoSpinato);
            }
        }
        
        /// <summary>
        /// The given side's spines grow. Each is reset to zero height and tweened to full height in
        /// timer - i*0.1 s, so with timer 2 the first takes 2 s, the second 1.9 s, and later ones
        /// finish sooner. The other side's spines shrink to zero over timer and are forced to zero
        /// on completion.
        /// </summary>
        private void NascondiSpine(Lato lato) {
            switch (lato) {
                case Lato.Sinistra: {
                    int i = 0;
                    foreach (GameObject spina in pioloDiAppartenenza.moduloSpinato.spineSinistra) {
                        float timerOffset = 0.0f + i * 0.1f;
                        spina.transform.localScale = new Vector3(1, 0, 1);
                        LorrariaTween.Scala(spina, new Vector3(1, 1, 1), timer - timerOffset).SetCurvaAnimazione(pioloDiAppartenenza.moduloSpinato.curvaAnimazioneEntrata);
                        i++;
                    }
		            foreach(GameObject spina in pioloDiAppartenenza.moduloSpinato.spineDestra) {
			            LorrariaTween.Scala(spina, new Vector3(1, 0, 1), timer).SetCurvaAnimazione(pioloDiAppartenenza.moduloSpinato.curvaAnimazioneEntrata).SetOnComplete(() => {
				            spina.transform.localScale = new Vector3(1, 0, 1);
			            });
		            }

                    break;
                }
                case Lato.Destra: {
                    int i = 0;
		            foreach(GameObject spina in pioloDiAppartenenza.moduloSpinato.spineDestra) {
			            float timerOffset = 0.0f + i * 0.1f;
			            spina.transform.localScale = new Vector3(1, 0, 1);
			            LorrariaTween.Scala(spina, new Vector3(1, 1, 1), timer - timerOffset).SetCurvaAnimazione(pioloDiAppartenenza.moduloSpinato.curvaAnimazioneEntrata);
				        i++;
		            }
                    foreach(GameObject spina in pioloDiAppartenenza.moduloSpinato.spineSinistra) {
			            LorrariaTween.Scala(spina, new Vector3(1, 0, 1), timer).SetCurvaAnimazione(pioloDiAppartenenza.moduloSpinato.curvaAnimazioneEntrata).SetOnComplete(() => {
				            spina.transform.localScale = new Vector3(1, 0, 1);
			            });
		            }

                    break;
                }
            }
        }
        
        /// <summary>
        /// Retracts the given side's spines from full to zero height with the same staggered
        /// durations and the exit curve. For Destra, the left spines also tween to full height and
        /// are then set to zero when that tween completes.
        /// </summary>
        private void EsciSpine(Lato lato) {
            switch (lato) {
                case Lato.Sinistra: {
                    int i = 0;
                    foreach (GameObject spina in pioloDiAppartenenza.moduloSpinato.spineSinistra) {
                        float timerOffset = 0.0f + i * 0.1f;
                        spina.transform.localScale = new Vector3(1, 1, 1);
                        LorrariaTween.Scala(spina, new Vector3(1, 0, 1), timer - timerOffset).SetCurvaAnimazione(pioloDiAppartenenza.moduloSpinato.curvaAnimazioneUscita);
                        i++;
                    }
                    break;
                }
                case Lato.Destra: {
                    int i = 0;
                    foreach (GameObject spina in pioloDiAppartenenza.moduloSpinato.spineDestra) {
                        float timerOffset = 0.0f + i * 0.1f;
                        spina.transform.localScale = new Vector3(1, 1, 1);
                        LorrariaTween.Scala(spina, new Vector3(1, 0, 1), timer - timerOffset).SetCurvaAnimazione(pioloDiAppartenenza.moduloSpinato.curvaAnimazioneUscita);
                        i++;
                    }
		            foreach(GameObject spina in pioloDiAppartenenza.moduloSpinato.spineSinistra) {
			            LorrariaTween.Scala(spina, new Vector3(1, 1, 1), timer).SetCurvaAnimazione(pioloDiAppartenenza.moduloSpinato.curvaAnimazioneUscita).SetOnComplete(() => {
				            spina.transform.localScale = new Vector3(1, 0, 1);
			            });
		            }

                    break;
                }
            }
        }
        
        public void Toccato() {
            suonoSpine.Play();
        }
    }
    #endregion

    #endregion
}
