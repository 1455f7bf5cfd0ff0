/*
 * Animates a GameObject in and out and can deactivate it afterwards. Awake captures the starting
 * scale, positions and rotation, plus the opacity when an ElementoGrafico sits on the same object;
 * these rest values are what every entrance returns to and every exit leaves from. Appari and
 * Scompari stop any running coroutine and start a Lancia coroutine. Lancia sets isAppearing or
 * isDisappearing, drives Anima frame by frame through ApplicaAnimazione using the entrance or exit
 * settings, then clears the flag and invokes the caller's callback. Each track interpolates
 * between a captured rest value and its own configured value, timed by Progresso from its delay,
 * duration and curve.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

using Staccati.constants;

/// <summary>
/// <para>
/// Componente che gestisce le animazioni di apparizione e scomparsa di un oggetto
/// </para>
///
/// <para> Le animazioni possibili sono: </para>
/// <para>1) Animazione di apparizione/scomparsa</para>
/// <para>  - a. Scala</para>
/// <para>  - b. Movimento</para>
/// <para>  - c. Rotazione</para>
/// <para>  - d. Opacità</para>
/// <para>2) Riproduzione suoni</para>
/// </summary>

public partial class Transizione : MonoBehaviour {

    #region Animazione completa

    /// <summary>
    /// Settings for one direction, entrance or exit. A track runs only when both its upper-case
    /// toggle and its parametri.abilita are true, and TempoAnimazioneTotale and ApplicaAnimazione
    /// test the same pair.
    /// </summary>
    [System.Serializable]
    public class AnimazioneCompleta {
        [ToggleSinistra]
        public bool SCALA;
        [Colorato (fondo = ColoreSfondo.blu), EnableIf (CampoCondizionale.ON_SCALA, true)]
        public AnimazioneScala scala;

        // spazio
        [SerializeField, SpaceStackable (altezza = 10f)]
        private bool inspector_spaceAttribute_50;
        [SerializeField, SpaceStackable (altezza = 10f), EnableIf (CampoCondizionale.ON_SCALA, true)]
        private bool inspector_spaceAttribute_51;

        [ToggleSinistra]
        public bool MOVIMENTO;
        [Colorato (fondo = ColoreSfondo.rosso), EnableIf (CampoCondizionale.ON_MOVIMENTO, true)]
        public AnimazioneMovimento movimento;

        // spazio
        [SerializeField, SpaceStackable (altezza = 10f)]
        private bool inspector_spaceAttribute_52;
        [SerializeField, SpaceStackable (altezza = 10f), EnableIf (CampoCondizionale.ON_MOVIMENTO, true)]
        private bool inspector_spaceAttribute_53;

        [ToggleSinistra]
        public bool ROTAZIONE;
        [Colorato (fondo = ColoreSfondo.verde), EnableIf (CampoCondizionale.ON_ROTAZIONE, true)]
        public AnimazioneRotazione rotazione;

        // spazio
        [SerializeField, SpaceStackable (altezza = 10f)]
        private bool inspector_spaceAttribute_54;
        [SerializeField, SpaceStackable (altezza = 10f), EnableIf (CampoCondizionale.ON_ROTAZIONE, true)]
        private bool inspector_spaceAttribute_55;

        [ToggleSinistra]
        public bool OPACITA;
        [Colorato (fondo = ColoreSfondo.arancione), EnableIf (CampoCondizionale.ON_OPACITA, true)]
        public AnimazioneOpacita opacita;

        // spazio
        [SerializeField, SpaceStackable (altezza = 10f)]
        private bool inspector_spaceAttribute_58;
        [SerializeField, SpaceStackable (altezza = 10f), EnableIf (CampoCondizionale.ON_OPACITA, true)]
        private bool inspector_spaceAttribute_59;

        [ToggleSinistra]
        public bool SUONO;
        [Colorato (fondo = ColoreSfondo.rosso), EnableIf (CampoCondizionale.ON_SUONO, true)]
        public ParametriSuono suono;

        // spazio
        [SerializeField, SpaceStackable (altezza = 10f)]
        private bool inspector_spaceAttribute_56;

        // evento iniziale e finale potenzialmente utili
        public EventoWrapped eventoAnimazioneIniziata;
        public EventoWrapped eventoAnimazioneFinita;

        // spazio
        [SerializeField, SpaceStackable (altezza = 20f)]
        private bool inspector_spaceAttribute_79;
        [SerializeField, SpaceStackable (altezza = 20f)]
        private bool inspector_spaceAttribute_80;

        /// <summary>
        /// Returns the latest end among the enabled tracks, not the sum of their lengths. Example:
        /// scale with durata 0.5 and delay 0.2 ends at 0.7, and opacity with durata 1 and delay 0
        /// ends at 1, so the result is 1. With no enabled track the result is 0, and Anima then
        /// applies a single step at time 0. The sound toggle adds nothing to this time.
        /// </summary>
        public float TempoAnimazioneTotale () {
            float tempo = 0.0f;

            if (SCALA && scala.parametri.abilita)
                tempo = Mathf.Max (scala.parametri.durata + scala.parametri.delay, tempo);
            if (MOVIMENTO && movimento.parametri.abilita)
                tempo = Mathf.Max (movimento.parametri.durata + movimento.parametri.delay, tempo);
            if (ROTAZIONE && rotazione.parametri.abilita)
                tempo = Mathf.Max (rotazione.parametri.durata + rotazione.parametri.delay, tempo);
            // The opacity track is counted here even on an object without ElementoGrafico, where
            // ApplicaAnimazione skips it, so it can still lengthen the wait.
            if (OPACITA && opacita.parametri.abilita)
                tempo = Mathf.Max (opacita.parametri.durata + opacita.parametri.delay, tempo);

            return tempo;
        }
    }
    #endregion

    #region Animazioni

    #region Scala    
    /// <summary>
    /// The scala vector is the hidden scale itself, written straight to localScale; it is not a
    /// factor applied to the starting scale.
    /// </summary>
    [Serializable]
    public class AnimazioneScala : Animazione {
        [Colorato (fondo = ColoreSfondo.blu), SpaceAttribute (5), Tooltip ("In che direzione scalare l'oggetto")]
        public Vector3 scala;
    }
    #endregion

    #region Rotazione
    /// <summary>
    /// An offset in degrees, added to the starting Euler angles in proportion to progress.
    /// </summary>
    [Serializable]
    public class AnimazioneRotazione : Animazione {
        [Colorato (fondo = ColoreSfondo.verde), SpaceAttribute (5), Tooltip ("In che direzione ruotare l'oggetto")]
        public Vector3 rotazione;
    }
    #endregion

    #region Movimento
    /// <summary>
    /// Vettore moves by an offset from the captured position; Posizione moves toward a target
    /// Transform's world position.
    /// </summary>
    [System.Serializable]
    public class AnimazioneMovimento : Animazione {
        public enum TipoMovimento {
            Vettore,
            Posizione
        }

        [Colorato (fondo = ColoreSfondo.rosso), SpaceAttribute (5), Tooltip ("Posizione o movimento")]
        public TipoMovimento tipoMovimento;

        /// <summary>
        /// Picks localPosition with posizioneLocaleIniziale instead of world position with
        /// posizioneIniziale. It is ignored whenever a Posizione target is set.
        /// </summary>
        [Colorato (fondo = ColoreSfondo.rosso), EnableIf (nomeVariabile = CampoCondizionale.TIPO_MOVIMENTO, nomeMetodo = nameof(IsMovimentoVettore)), Tooltip ("Se spuntato, il movimento è relativo alle coordinate locali del gioco")]
        public bool coordinateLocali;

        [Colorato (fondo = ColoreSfondo.rosso), EnableIf (nomeVariabile = CampoCondizionale.TIPO_MOVIMENTO, nomeMetodo = nameof(IsMovimentoVettore)), Tooltip ("Verso in cui spostare l'oggetto")]
        public Vector3 vettoreMovimento;

        /// <summary>
        /// Read on every frame in ApplicaAnimazione, so a target that moves during the animation is
        /// followed. If left null, the movement falls back to the vettoreMovimento offset even in
        /// Posizione mode.
        /// </summary>
        [Colorato (fondo = ColoreSfondo.rosso), EnableIf (nomeVariabile = CampoCondizionale.TIPO_MOVIMENTO, nomeMetodo = nameof(IsMovimentoPosizione)), Tooltip ("Posizione in cui spostare l'oggetto")]
        public Transform posizioneMovimento;

        /// <summary>
        /// Used only through nameof in the EnableIf attributes above.
        /// </summary>
        private bool IsMovimentoVettore () {
            return tipoMovimento == TipoMovimento.Vettore;
        }

        private bool IsMovimentoPosizione () {
            return tipoMovimento == TipoMovimento.Posizione;
        }
    }
    #endregion

    #region Opacità

    [Serializable]
    public class AnimazioneOpacita : Animazione {
        /// <summary>
        /// Opacity at the hidden end of the track, kept in 0..1 by RangeStackable. An entrance
        /// starts from this value and an exit ends on it.
        /// </summary>
        [Colorato (fondo = ColoreSfondo.arancione), SpaceAttribute (5), RangeStackable (lower = 0f, upper = 1f), Tooltip ("Valore di partenza dell'opacità")]
        public float opacita;

        /// <summary>
        /// Travels inside the whole AnimazioneOpacita to ElementoGrafico.SetOpacity. The resets in
        /// this class build their own instance with "_Color" instead.
        /// </summary>
        [Colorato (fondo = ColoreSfondo.arancione), EnableIf (nomeVariabile = CampoCondizionale.HAS_MATERIAL), Tooltip ("Nome della proprietà del materiale da usare")]
        public string nomeProprietaColore;

        /// <summary>
        /// This field is not serialized, so it holds only what SetHasMaterial last set.
        /// </summary>
        private bool hasMaterial;

        public void SetHasMaterial (bool val) {
            hasMaterial = val;
        }

        public bool HasMaterial() {
            return hasMaterial;
        }

    }
    #endregion

    #endregion


    #region Suoni
    [Serializable]
    public class ParametriSuono {
        /// <summary>
        /// All clips are handed together to AudioManager.Play. A null or empty array plays nothing,
        /// because Anima checks for it.
        /// </summary>
        public AudioClip[] suono;
        public float pitch = 1.0f;
        public float randomPitch = 0.05f;
        /// <summary>
        /// Percent: Anima divides it by 100 before passing it on, so 100 becomes 1.
        /// </summary>
        [Range (0f, 100f)] public float volume = 100f;
    }
    #endregion

    #region Vars

    #region Opzioni
    /// <summary>
    /// Makes Anima advance by unscaledDeltaTime, so animations still run while Time.timeScale is 0.
    /// </summary>
    [Header ("Opzioni"), Tooltip ("Se spuntato, le animazioni ignorano la scala del tempo")]
    public bool timeIndipendent;
    /// <summary>
    /// When set, Disattiva returns before SetActive(false). CancellaAnimazione also takes its
    /// KillTween branch whatever IsPiuGrafici says.
    /// </summary>
    [Tooltip ("Se spuntato, l'oggetto non viene disattivato")]
    public bool statico;

    // spazio
    [SerializeField, SpaceStackable (altezza = 10f)]
    private bool inspector_spaceAttribute_37;

    /// <summary>
    /// Must be on for onEnable or onStart to play anything; when it is off, Lancia also skips the
    /// entrance tracks.
    /// </summary>
    [ToggleBottone]
    public bool ENTRATA;
    [SerializeField, HeaderStackable ("Entrata"), EnableIf (nomeVariabile = CampoCondizionale.ON_ENTRATA, valore = true)]
    private bool inspector_header_36;
    [Tooltip ("All'avvio dell'oggetto: utile per far scomparire oggetti all'avvio scena")]
    [EnableIf (nomeVariabile = CampoCondizionale.ON_ENTRATA, valore = true), ToggleSinistra]
    public bool onEnable;
    [Tooltip ("Nel metodo Start: come sopra")]
    [EnableIf (nomeVariabile = CampoCondizionale.ON_ENTRATA, valore = true), ToggleSinistra]
    public bool onStart;

    // linea di separazione
    [SerializeField, EnableIf (nomeVariabile = CampoCondizionale.ON_ENTRATA, valore = true), LineHorizontalStackable (altezza = 10.0f, margin = 20.0f)]
    private bool inspector_lineaOrizzontale_44;

    [Colorato (fondo = ColoreSfondo.blu), EnableIf (nomeVariabile = CampoCondizionale.ON_ENTRATA, valore = true)]
    public AnimazioneCompleta animazioneEntrata;

    /// <summary>
    /// ButtonInspector refers to BottoneAppari by a string literal, so renaming that method needs
    /// the same change here.
    /// </summary>
    [Colorato (fondo = ColoreSfondo.rosso), EnableIf (nomeVariabile = CampoCondizionale.ON_ENTRATA, valore = true), ButtonInspector ("Anteprima", "BottoneAppari")]
    [SerializeField]
    private bool inspector_bottone_81;

    // spazio
    [SerializeField, EnableIf (nomeVariabile = CampoCondizionale.ON_ENTRATA, valore = true), SpaceStackable (10)]
    private bool inspector_spaceAttribute_50;
    [SerializeField, SpaceStackable (10)]
    private bool inspector_spaceAttribute_42;

    [ToggleBottone]
    public bool USCITA;

    [SerializeField, HeaderStackable ("Uscita"), EnableIf (nomeVariabile = CampoCondizionale.ON_USCITA, valore = true)]
    private bool inspector_header_2;
    [EnableIf (nomeVariabile = CampoCondizionale.ON_USCITA, valore = true), ToggleSinistra]
    public bool disattivaAllUscita;

    // linea di separazione
    [SerializeField, EnableIf (nomeVariabile = CampoCondizionale.ON_USCITA, valore = true), LineHorizontalStackable (altezza = 10.0f, margin = 20.0f)]
    private bool inspector_lineaOrizzontale_24;

    [Colorato (fondo = ColoreSfondo.rosso), EnableIf (nomeVariabile = CampoCondizionale.ON_USCITA, valore = true)]
    public AnimazioneCompleta animazioneUscita;

    /// <summary>
    /// Same string link as above, here to BottoneScompari.
    /// </summary>
    [Colorato (fondo = ColoreSfondo.rosso), EnableIf (nomeVariabile = CampoCondizionale.ON_USCITA, valore = true), ButtonInspector ("Anteprima", "BottoneScompari")]
    [SerializeField]
    private bool inspector_bottone_821;

    // spazio
    [SerializeField, EnableIf (nomeVariabile = CampoCondizionale.ON_USCITA, valore = true), SpaceStackable (10)]
    private bool inspector_spaceAttribute_59;
    [SerializeField, SpaceStackable (10)]
    private bool inspector_spaceAttribute_3;
    #endregion

    #region AnimationVars
    /// <summary>
    /// Rest values captured on each Awake by PrendiValoriIniziali; every entrance ends on them and
    /// every exit starts from them.
    /// </summary>
    [SerializeField, HideInInspector]
    private Vector3 scalaIniziale;
    [SerializeField, HideInInspector]
    private Vector3 posizioneIniziale;
    [SerializeField, HideInInspector]
    private Vector3 posizioneLocaleIniziale;
    [SerializeField, HideInInspector]
    private Vector3 rotazioneIniziale;
    /// <summary>
    /// Stays -1 when there is no ElementoGrafico. Every opacity write is gated on one being
    /// present, so this value is never applied.
    /// </summary>
    [SerializeField, HideInInspector]
    private float opacitaIniziale;

    [SerializeField, HideInInspector]
    private ElementoGrafico elementoGrafico;
    [SerializeField, HideInInspector]
    private GameObject myGameObject;
    [SerializeField, HideInInspector]
    private Transform myTransform;

    /// <summary>
    /// Set and cleared by the two Lancia coroutines, and cleared again by OnDisable.
    /// </summary>
    [HideInInspector]
    public bool isAppearing = false;
    [HideInInspector]
    public bool isDisappearing = false;
    /// <summary>
    /// True when an ElementoGrafico was found; it gates the opacity track and the opacity restore.
    /// </summary>
    private bool isUI = false;

    /// <summary>
    /// Guards PrendiReference and PrendiValoriIniziali. Awake clears it first, so both run again on
    /// every Awake.
    /// </summary>
    [HideInInspector]
    public bool inizializzato = false;
    /// <summary>
    /// Set only in builds, so in the editor OnDisable keeps resetting the flags when play mode
    /// stops.
    /// </summary>
    bool isApplicationQuitting;
    #endregion

    #endregion

    #region Utils

    private bool IsPlaying () {
        return Application.isPlaying;
    }

    /// <summary>
    /// References come first because PrendiValoriIniziali reads isUI, elementoGrafico and
    /// myTransform.
    /// </summary>
    private void Inizializza () {
        PrendiReference ();
        PrendiValoriIniziali ();
    }
    #endregion

    #region Inizializza
    void Awake () {
        inizializzato = false;
        Inizializza ();
    }

    /// <summary>
    /// onStart and onEnable both need ENTRATA to be on. When both are set, the entrance of the
    /// first activation is the one OnEnable plays.
    /// </summary>
    void Start () {
        if (onStart && ENTRATA && !onEnable) {
            Appari ();
        }
    }

    void OnEnable () {
        if (onEnable && ENTRATA) {
            Appari ();
        }
    }

    #region TrovaReference
    void PrendiReference () {
        if (inizializzato)
            return;

        myGameObject = gameObject;
        myTransform = transform;

        elementoGrafico = GetComponent<ElementoGrafico> ();
        isUI = elementoGrafico != null;
    }
    #endregion
    #region PrendiValoriIniziali
    void PrendiValoriIniziali () {
        if (!inizializzato) {
            // For a UI object the rest values are read through ElementoGrafico. The animations
            // later write scale, position and rotation on myTransform either way.
            if (isUI) {
                scalaIniziale = elementoGrafico.GetScale();
                posizioneIniziale = elementoGrafico.GetPosition();
                posizioneLocaleIniziale = elementoGrafico.GetLocalPosition();
                rotazioneIniziale = elementoGrafico.GetEuler();
                opacitaIniziale = elementoGrafico.GetAlpha();
            } else {
                scalaIniziale = myTransform.localScale;
                posizioneIniziale = myTransform.position;
                posizioneLocaleIniziale = myTransform.localPosition;
                // World Euler angles, matching the eulerAngles writes in ApplicaAnimazione and
                // RipristinaValoriIniziali.
                rotazioneIniziale = myTransform.eulerAngles;
                opacitaIniziale = -1.0f;
            }
            inizializzato = true;
        }
    }
    #endregion
    #endregion

    #region Appari

    /// <summary>
    /// Target of the inspector Anteprima button, reached through its string name.
    /// </summary>
    public void BottoneAppari () {
        Appari (null);
    }

    public void Appari () {
        Appari (null);
    }

    /// <summary>
    /// If the object is inactive in the hierarchy no coroutine can run, so the callback fires at
    /// once and nothing is animated; callers always get their callback either way.
    /// An exit still running is cut short, with its callback: the entrance takes over from it.
    /// </summary>
    public void Appari (Action callbackAppariRuntime = null) {
        // Stopping first keeps two Lancia coroutines from writing the transform in the same frame.
        StopAllCoroutines ();
        if (gameObject.activeInHierarchy)
            StartCoroutine (Lancia (callbackAppariRuntime));
        else {
            CallbackApparsa (callbackAppariRuntime);
        }
    }
    #endregion

    #region Scompari

    public void BottoneScompari () {
        Scompari (true);
    }

    public void Scompari (bool disattiva) {
        Scompari (disattiva, null);
    }

    /// <summary>
    /// Passing a callback alone means the object is deactivated at the end.
    /// </summary>
    public void Scompari (Action callbackScompariRuntime) {
        Scompari (true, callbackScompariRuntime);
    }

    public void Scompari (bool disattiva = true, Action callbackScompariRuntime = null) {
        if (gameObject.activeInHierarchy) {
            // When an ElementoGrafico is present, its tweens are killed and opacity is reset to
            // the rest value before the exit begins.
            CancellaAnimazione ();
            StopAllCoroutines ();
            // With disattiva false no exit track runs; ScomparsaFinita only invokes the callback
            // straight away.
            if (disattiva)
                StartCoroutine (Lancia (disattiva, callbackScompariRuntime));
            else
                ScomparsaFinita (disattiva, callbackScompariRuntime);
        } else {
            // An inactive object cannot start coroutines, so the end step runs directly.
            ScomparsaFinita (disattiva, callbackScompariRuntime);
        }
    }

    /// <summary>
    /// Deactivation comes before the callback, so the callback sees the object already off unless
    /// statico keeps it active.
    /// </summary>
    private void ScomparsaFinita (bool disattiva, Action callbackScompariRuntime = null) {
        if (disattiva)
            Disattiva ();
        CallbackScomparsa (callbackScompariRuntime);
    }
    #endregion

    #region Callbacks
    private void CallbackApparsa (Action callbackAppariRuntime = null) {
        if (callbackAppariRuntime != null) {
            callbackAppariRuntime ();
        }
    }
    private void CallbackScomparsa (Action callbackScompariRuntime = null) {
        if (callbackScompariRuntime != null) {
            callbackScompariRuntime ();
        }
    }
    #endregion


    #region Utils
    /// <summary>
    /// Both branches restore the rest opacity with "_Color"; they differ only in calling KillTween
    /// or KillAllTweens, chosen by statico or IsPiuGrafici. The method returns whether an
    /// ElementoGrafico was present.
    /// </summary>
    bool CancellaAnimazione () {
        if (elementoGrafico) {
            if (statico || !elementoGrafico.IsPiuGrafici ()) {
                elementoGrafico.KillTween ();
                SetOpacity (opacitaIniziale, new AnimazioneOpacita () {
                    nomeProprietaColore = "_Color"
                });
            } else {
                elementoGrafico.KillAllTweens ();
                SetOpacity (opacitaIniziale, new AnimazioneOpacita () {
                    nomeProprietaColore = "_Color"
                });
            }
            // Without an ElementoGrafico this method stops nothing; Scompari calls
            // StopAllCoroutines itself right after.
            if (myGameObject.activeInHierarchy)
                StopAllCoroutines ();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs at the end of an exit, so for a UI object the opacity is put back to its rest value
    /// just before SetActive(false).
    /// </summary>
    void Disattiva () {
        CancellaAnimazione ();

        if (statico)
            return;

        myGameObject.SetActive (false);
    }

    /// <summary>
    /// Logs an error instead of throwing when ElementoGrafico reports it cannot set opacity.
    /// Callers must already know that elementoGrafico is not null.
    /// </summary>
    void SetOpacity (float opacita, AnimazioneOpacita animazioneOpacita) {
        if (!elementoGrafico.SetOpacity (opacita, animazioneOpacita)) {
            Debug.LogErrorFormat ("L'oggetto {0} non ha valori di opacità", myGameObject.name);
        }
    }
    float GetOpacity (AnimazioneOpacita animazioneOpacita) {
        float opacity;
        if (!elementoGrafico.GetOpacity (animazioneOpacita, out opacity)) {
            Debug.LogErrorFormat ("L'oggetto {0} non ha valori di opacità", myGameObject.name);
        }
        return opacity;
    }

    #endregion

    void OnApplicationQuit () {
        if (Application.isEditor)
            return;
        isApplicationQuitting = true;
    }

    /// <summary>
    /// Deactivation stops the coroutines, so an animation cut short is no longer in progress.
    /// </summary>
    void OnDisable () {
        if (isApplicationQuitting)
            return;
        isAppearing = false;
        isDisappearing = false;
    }

    /// <summary>
    /// Reruns Awake on each inspector change in the editor, so the current transform is captured
    /// again as the rest values.
    /// </summary>
    void OnValidate () {
        Awake ();
    }



    #region Lancia
    /// <summary>
    /// Entrance: the object is put back to its starting values, then each enabled track runs from its
    /// hidden state (scale, offset, rotation, opacity) back to them.
    /// </summary>
    IEnumerator Lancia (Action callbackAppariRuntime) {
        isAppearing = true;
        isDisappearing = false;
        // Restoring first means an entrance started halfway through an exit does not begin from
        // the exit's leftover values.
        RipristinaValoriIniziali ();
        if (ENTRATA)
            yield return Anima (animazioneEntrata, true);
        isAppearing = false;
        CallbackApparsa (callbackAppariRuntime);
    }

    /// <summary>
    /// Exit: each enabled track runs from the starting values to its hidden state, then the object is
    /// switched off as asked.
    /// </summary>
    IEnumerator Lancia (bool disattiva, Action callbackScompariRuntime) {
        isDisappearing = true;
        isAppearing = false;
        // With USCITA off, deactivation and the callback run within the same Scompari call,
        // without waiting a frame.
        if (USCITA)
            yield return Anima (animazioneUscita, false);
        isDisappearing = false;
        ScomparsaFinita (disattiva, callbackScompariRuntime);
    }

    IEnumerator Anima (AnimazioneCompleta animazione, bool entrata) {
        // The null-conditional call skips events that are not assigned.
        animazione.eventoAnimazioneIniziata?.Invoke ();
        // The sound starts once, at the beginning. It needs SUONO, a non-empty clip array and an
        // existing AudioManager, and its length is not part of durataTotale.
        if (animazione.SUONO && animazione.suono != null && animazione.suono.suono != null && animazione.suono.suono.Length > 0 && AudioManager.IsCreato)
            AudioManager.Instance.Play (animazione.suono.suono, animazione.suono.pitch, animazione.suono.randomPitch, animazione.suono.volume / 100f);

        float durataTotale = animazione.TempoAnimazioneTotale ();
        float tempo = 0f;
        // Each step is applied before the time test, so the last pass runs with tempo at or past
        // durataTotale and every track lands on its end value. Example: durataTotale 0.5 at 60 fps
        // gives about 31 passes, the first one at tempo 0.
        while (true) {
            ApplicaAnimazione (animazione, entrata, tempo);
            if (tempo >= durataTotale)
                break;
            yield return null;
            tempo += timeIndipendent ? Time.unscaledDeltaTime : Time.deltaTime;
        }
        animazione.eventoAnimazioneFinita?.Invoke ();
    }

    /// <summary>
    /// Progress of one track at the given time: 0 before its delay, 1 after delay + durata, through
    /// its curve in between.
    /// </summary>
    static float Progresso (ParametriAnimazione parametri, float tempo) {
        // Example: durata 2 and delay 0.5 at tempo 1.5 give (1.5 - 0.5) / 2 = 0.5 before the
        // curve. A durata of 0 or less becomes a jump from 0 to 1 once tempo reaches the delay, so
        // nothing is divided by zero.
        float progresso = parametri.durata > 0f ? Mathf.Clamp01 ((tempo - parametri.delay) / parametri.durata) : (tempo >= parametri.delay ? 1f : 0f);
        // The curve is used only when it exists and has keys; otherwise progress stays linear. A
        // curve may return values outside 0..1.
        return parametri.curva != null && parametri.curva.length > 0 ? parametri.curva.Evaluate (progresso) : progresso;
    }

    /// <summary>
    /// Every track uses LerpUnclamped, so curve values above 1 or below 0 overshoot past the rest
    /// or hidden value instead of being cut off. Each track reads its own Progresso, so delays and
    /// durations are independent.
    /// </summary>
    void ApplicaAnimazione (AnimazioneCompleta animazione, bool entrata, float tempo) {
        if (animazione.SCALA && animazione.scala.parametri.abilita) {
            float k = Progresso (animazione.scala.parametri, tempo);
            myTransform.localScale = entrata ? Vector3.LerpUnclamped (animazione.scala.scala, scalaIniziale, k) : Vector3.LerpUnclamped (scalaIniziale, animazione.scala.scala, k);
        }
        if (animazione.MOVIMENTO && animazione.movimento.parametri.abilita) {
            float k = Progresso (animazione.movimento.parametri, tempo);
            AnimazioneMovimento movimento = animazione.movimento;
            // Posizione mode needs a target; without one it uses the offset branches below.
            if (movimento.tipoMovimento == AnimazioneMovimento.TipoMovimento.Posizione && movimento.posizioneMovimento != null) {
                myTransform.position = entrata ? Vector3.LerpUnclamped (movimento.posizioneMovimento.position, posizioneIniziale, k) : Vector3.LerpUnclamped (posizioneIniziale, movimento.posizioneMovimento.position, k);
            } else if (movimento.coordinateLocali) {
                // An entrance weights the offset by 1 - k, an exit by k. Example: vettoreMovimento
                // (0, 2, 0) at k 0.25 puts an entrance at rest + (0, 1.5, 0) and an exit at rest +
                // (0, 0.5, 0).
                myTransform.localPosition = posizioneLocaleIniziale + movimento.vettoreMovimento * (entrata ? 1f - k : k);
            } else {
                myTransform.position = posizioneIniziale + movimento.vettoreMovimento * (entrata ? 1f - k : k);
            }
        }
        if (animazione.ROTAZIONE && animazione.rotazione.parametri.abilita) {
            float k = Progresso (animazione.rotazione.parametri, tempo);
            // Adds a scaled Euler offset rather than interpolating between rotations, so 360 on
            // one axis gives a full turn.
            myTransform.eulerAngles = rotazioneIniziale + animazione.rotazione.rotazione * (entrata ? 1f - k : k);
        }
        if (animazione.OPACITA && animazione.opacita.parametri.abilita && isUI) {
            float k = Progresso (animazione.opacita.parametri, tempo);
            // The configured AnimazioneOpacita is passed along, so ElementoGrafico receives its
            // nomeProprietaColore.
            SetOpacity (entrata ? Mathf.LerpUnclamped (animazione.opacita.opacita, opacitaIniziale, k) : Mathf.LerpUnclamped (opacitaIniziale, animazione.opacita.opacita, k), animazione.opacita);
        }
    }

    /// <summary>
    /// Puts back the values captured at initialisation, undoing what an earlier exit left.
    /// </summary>
    void RipristinaValoriIniziali () {
        // Only localPosition is restored; the world posizioneIniziale is used just by the movement
        // track.
        myTransform.localScale = scalaIniziale;
        myTransform.localPosition = posizioneLocaleIniziale;
        myTransform.eulerAngles = rotazioneIniziale;
        if (isUI)
            SetOpacity (opacitaIniziale, new AnimazioneOpacita () { nomeProprietaColore = "_Color" });
    }
    #endregion

    #region Animazione Animazione

    /// <summary>
    /// Base of every track type. Its ParametriAnimazione supplies abilita, durata, delay and curva,
    /// which are read by Progresso and by the track checks.
    /// </summary>
    [Serializable]
    public class Animazione {
        public ParametriAnimazione parametri;
    }
    #endregion
}
