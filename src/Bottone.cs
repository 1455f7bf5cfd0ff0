/*
 * Turns pointer input into button gestures (press, hold, tap, long press, cancel, drag) and
 * answers each with optional sounds, callbacks and tweens of scale, position, rotation and colour
 * on a list of configured elements. EventSystem pointer callbacks and Tocco callbacks both feed
 * the same parameterless handlers, which do nothing unless the button is both attivo and
 * interactable. The handlers and Update share the premuto, timerPremuto, hasLongPressed and
 * hasCanceled flags: a press sets premuto, Update fires the hold callback each frame and the long
 * press once past sogliaLongPress, and release, exit or drag end the gesture. Gestures,
 * Attiva/Disattiva and the focus methods call Anima, which picks the matching slot per channel,
 * builds a target from the element's stored starting values and starts one coroutine per enabled
 * channel. Those starting values are captured in Awake, again in Start, and when attivo changes in
 * the inspector during play, so they are set before the first gesture.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The nested serializable classes below hold per-button configuration edited in the inspector; the
/// bool fields named inspector_* exist only to carry inspector-drawing attributes and are not read
/// by the gesture or animation code.
/// </summary>
public class Bottone : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerExitHandler
{
    #region EDITOR CLASS

    #region SUONO CLASS

    /// <summary>
    /// Holds one sound slot per TipoSuono; tipoSuonoSelezionato only decides which slot the
    /// inspector enables, while playback reads the slot for the requested type through
    /// PrendiParametriInBaseAlTipoSuono.
    /// </summary>
    [System.Serializable]
    public class Suono
    {
        public enum TipoSuono { OnPress, OnTap, OnLongPress, OnCancel, OnActivate, OnDeactivate }

        #region RESULTS

        [NoLabel]
        public TipoSuono tipoSuonoSelezionato;

        [Unfold("$IsEditingPress"), EnableIf("$IsEditingPress"), Tooltip("You can add sound.")]
        public ParametriSuono onPress;

        [Unfold("$IsEditingTap"), EnableIf("$IsEditingTap"), Tooltip("You can add sound.")]
        public ParametriSuono onTap;

        [Unfold("$IsEditingPressLongPress"), EnableIf("$IsEditingPressLongPress"), Tooltip("You can add sound.")]
        public ParametriSuono onLongPress;

        [Unfold("$IsEditingCancel"), EnableIf("$IsEditingCancel"), Tooltip("You can add sound.")]
        public ParametriSuono onCancel;

        [Unfold("$IsEditingActivate"), EnableIf("$IsEditingActivate"), Tooltip("You can add sound.")]
        public ParametriSuono onActivate;

        [Unfold("$IsEditingDeactivate"), EnableIf("$IsEditingDeactivate"), Tooltip("You can add sound.")]
        public ParametriSuono onDeactivate;

        #endregion

        #region EDITOR

        /// <summary>
        /// The attribute strings above refer to these predicates by name with a leading $, so
        /// renaming one breaks the inspector binding without any compile error.
        /// </summary>
        private bool IsEditingPress() { return tipoSuonoSelezionato.Equals(TipoSuono.OnPress); }
        private bool IsEditingTap() { return tipoSuonoSelezionato.Equals(TipoSuono.OnTap); }
        private bool IsEditingPressLongPress() { return tipoSuonoSelezionato.Equals(TipoSuono.OnLongPress); }
        private bool IsEditingCancel() { return tipoSuonoSelezionato.Equals(TipoSuono.OnCancel); }
        private bool IsEditingActivate() { return tipoSuonoSelezionato.Equals(TipoSuono.OnActivate); }
        private bool IsEditingDeactivate() { return tipoSuonoSelezionato.Equals(TipoSuono.OnDeactivate); }

        #endregion

        #region GET PARAMETERS

        #region SUONO_EVENTO
        /// <summary>
        /// Maps a sound type to its slot; a value outside the six cases returns null, and Suona
        /// treats a null slot or a slot without a clip as silence.
        /// </summary>
        public ParametriSuono PrendiParametriInBaseAlTipoSuono(TipoSuono tipoSuono)
        {
            switch (tipoSuono)
            {
                case TipoSuono.OnPress:         return onPress;
                case TipoSuono.OnTap:           return onTap;
                case TipoSuono.OnLongPress:     return onLongPress;
                case TipoSuono.OnCancel:        return onCancel;
                case TipoSuono.OnActivate:      return onActivate;
                case TipoSuono.OnDeactivate:    return onDeactivate;
            }
            return null;
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// pitch is the base AudioSource pitch and randomPitch the half-width of a uniform random
    /// offset around it; the Range attribute limits volume to 0..1 only in the inspector.
    /// </summary>
    [System.Serializable]
    public class ParametriSuono
    {
        public AudioClip suono;
        public float pitch;
        public float randomPitch;
        [Range(0f, 1f)]
        public float volume;
    }


    #endregion

    #region CALLBACK CLASS

    /// <summary>
    /// Each event is created by its field initializer, so a freshly constructed Callback has no
    /// null events. OnCancel reports through onExit, as there is no separate cancel event here.
    /// </summary>
    [System.Serializable]
    public class Callback
    {
        public EventoWrapped onTap = new EventoWrapped { evento = new UnityEvent() };
        public EventoWrapped onLongPress = new EventoWrapped { evento = new UnityEvent() };
        public EventoWrapped onPress = new EventoWrapped { evento = new UnityEvent() };
        public EventoWrapped onKeep = new EventoWrapped { evento = new UnityEvent() };
        public EventoWrapped onRelease = new EventoWrapped { evento = new UnityEvent() };
        public EventoWrapped onExit = new EventoWrapped { evento = new UnityEvent() };
        public EventoWrapped onBeginDrag = new EventoWrapped { evento = new UnityEvent() };
        public EventoWrapped onDrag = new EventoWrapped { evento = new UnityEvent() };
        public EventoWrapped onEndDrag = new EventoWrapped { evento = new UnityEvent() };
        public EventoWrapped onAttiva = new EventoWrapped { evento = new UnityEvent() };
        public EventoWrapped onDisattiva = new EventoWrapped { evento = new UnityEvent() };
    }

    #endregion

    #region ELEMENTI CLASS

    /// <summary>
    /// One animated target: a GameObject, its cached Graphic, four independently toggled channels
    /// (SCALA, MOVIMENTO, ROTAZIONE, COLORE) and, per channel, five animation slots plus the value
    /// captured as its starting point.
    /// </summary>
    [System.Serializable]
    public class Elemento
    {
        [HideInInspector]
        public string nome;

        /// <summary>
        /// Changing the object in the inspector runs AggiornaGraphicElemento, which refreshes
        /// graphic and the nome shown as this entry's header.
        /// </summary>
        [Header("$nome")]
        [NoLabel]
        [OnValueChanged("AggiornaGraphicElemento")]
        public GameObject gameObject;

        #region SCALA

        [EnableIf("ComponenteGraficoMancante")]
        [HeaderStackable("", 40, 80, 170)]
        [SerializeField]
        bool inspector_header_61;

        [HideInInspector]
        public Graphic graphic;

        [EnableIf("ComponenteGraficoMancante")]
        [HeaderStackable("", 30, 80, 170)]
        [SerializeField]
        bool inspector_header_11;


        [EnableIf("ComponenteGameObjectMancante")]
        [ButtonInspector("Try to global anim.", "PrendiValoriIniziali", "isAttivo")]
        [SerializeField]
        bool inspector_header_13;

        [Space(10), ToggleSinistra]
        public bool SCALA;
        [Colorato(WHITE), EnableIf("$SCALA")]
        public Scala scala;

        #endregion

        #region MOVIMENTO

        [Space(10), ToggleSinistra]
        public bool MOVIMENTO;
        [Colorato(WHITE), EnableIf("$MOVIMENTO")]
        public Movimento movimento;

        #endregion

        #region ROTAZIONE

        [Space(10), ToggleSinistra]
        public bool ROTAZIONE;
        [Colorato(WHITE), EnableIf("$ROTAZIONE")]
        public Rotazione rotazione;

        #endregion

        #region COLORE

        [Space(10), ToggleSinistra]
        public bool COLORE;
        [Colorato(WHITE), EnableIf("$COLORE")]
        public Colore colore;


        [Space(10)]
        [SpaceStackable(0)]
        [SerializeField]
        bool inspector_spaceAttribute_103;
        #endregion




        #region EDITOR

        /// <summary>
        /// Inspector predicates: the first enables the helper headers when an object is set but no
        /// Text, RawImage or Image was cached; the second enables the initial-value button whenever
        /// an object is set.
        /// </summary>
        private bool ComponenteGraficoMancante() { return gameObject != null && graphic == null; }
        private bool ComponenteGameObjectMancante() { return gameObject != null; }

        /// <summary>
        /// Looks for a Text first, then a RawImage, then an Image, and caches the first one found.
        /// When the object has none of them the earlier graphic is left as it was; only a null
        /// object clears it and sets nome to (none).
        /// </summary>
        public void AggiornaGraphicElemento()
        {
            if (gameObject != null)
            {
                Text graphicText = gameObject.GetComponent<Text>();
                if (graphicText != null)
                    graphic = graphicText;
                else
                {
                    RawImage graphicImage = gameObject.GetComponent<RawImage>();
                    if (graphicImage != null)
                        graphic = graphicImage;
                    else
                    {
                        Image graphicImage2 = gameObject.GetComponent<Image>();
                        if (graphicImage2 != null)
                            graphic = graphicImage2;
                    }
                }
                nome = gameObject.name;
            }
            else
            {
                graphic = null;
                nome = ("(none)");
            }
        }

        /// <summary>
        /// Copies the current local scale, position and Euler angles into each channel's
        /// valoreIniziale. Returns at once without an object, and keeps the stored colour when no
        /// graphic is cached. With usaRectTransform the object must carry a RectTransform, since
        /// localScale is read from the GetComponent result.
        /// </summary>
        public void PrendiValoriIniziali(bool isAttivo = false)
        {
            if (gameObject == null) return;

            scala.valoreIniziale = scala.usaRectTransform
                ? gameObject.GetComponent<RectTransform>().localScale
                : gameObject.transform.localScale;

            movimento.valoreIniziale = gameObject.transform.localPosition;
            rotazione.valoreIniziale = gameObject.transform.localEulerAngles;
            colore.valoreIniziale = graphic == null ? colore.valoreIniziale : graphic.color;
        }
        #endregion

        #region ANIMAZIONE TYPE
        /// <summary>
        /// Base of the four channel classes: five slots, one per TipoAnimazione, looked up by
        /// PrendiParametriInBaseAlTipoAnimazione. animazioneDaModificare only decides which slot
        /// the inspector enables.
        /// </summary>
        [System.Serializable]
        public class Animazione
        {
            [NoLabel]
            public TipoAnimazione animazioneDaModificare;

            [Unfold("$SCALA"), EnableIf("$IsEditingPress"), Tooltip("When clicked, the button will reproduce the animation you select.")]
            public ParametriAnimazione onPress;

            [Unfold("$SCALA"), EnableIf("$IsEditingRelease"), Tooltip("When released, this section will execute the animation you select.")]
            public ParametriAnimazione onRelease;

            [Unfold("$SCALA"), EnableIf("$IsEditingCancel"), Tooltip("After pressing, if you make a long press and the button respond to that input, the animation set here will play.")]
            public ParametriAnimazione onCancel;

            [Unfold("$SCALA"), EnableIf("$IsEditingActivate"), Tooltip("Here, when enabled the sprite attached to this object, the selected animation will play.")]
            public ParametriAnimazione onActivate;

            [Unfold("$SCALA"), EnableIf("$IsEditingDeactivate"), Tooltip("Here, when disabled the sprite attached to this object, the selected animation will play.")]
            public ParametriAnimazione onDeactivate;

            [SpaceStackable(0)]
            [SerializeField]
            bool inspector_spaceAttribute_203;

            #region EDITOR
            private bool IsPlaying() { return Application.isPlaying; }
            private bool IsEditingPress() { return animazioneDaModificare.Equals(TipoAnimazione.Premi); }
            private bool IsEditingRelease() { return animazioneDaModificare.Equals(TipoAnimazione.Rilascia); }
            private bool IsEditingCancel() { return animazioneDaModificare.Equals(TipoAnimazione.Cancella); }
            private bool IsEditingActivate() { return animazioneDaModificare.Equals(TipoAnimazione.Attiva); }
            private bool IsEditingDeactivate() { return animazioneDaModificare.Equals(TipoAnimazione.Disattiva); }
            #endregion

            #region GET PARAMETERS

            #region ELEMENT ANIMATION
            /// <summary>
            /// Anima calls this with the gesture's type for every channel; a value outside the five
            /// cases returns null.
            /// </summary>
            public ParametriAnimazione PrendiParametriInBaseAlTipoAnimazione(TipoAnimazione tipoAnimazione)
            {
                switch (tipoAnimazione)
                {
                    case TipoAnimazione.Premi: return onPress;
                    case TipoAnimazione.Rilascia: return onRelease;
                    case TipoAnimazione.Cancella: return onCancel;
                    case TipoAnimazione.Attiva: return onActivate;
                    case TipoAnimazione.Disattiva: return onDeactivate;
                }
                return null;
            }
            #endregion

            #endregion
        }
        #endregion

        #region SCALA CLASS
        /// <summary>
        /// valoreIniziale is the captured starting scale that Anima multiplies to build the target;
        /// usaRectTransform switches that base in Anima to the rect's width and height and makes
        /// AnimaScala write through the RectTransform.
        /// </summary>
        [System.Serializable]
        public class Scala : Animazione
        {
            [Tooltip("Enable it if you want to use the Rect Transform.")]
            public bool usaRectTransform;

            [EnableIf("$IsEditingPress"), Colorato(CYAN), Tooltip("It will be used as you modify the pressed key size.")]
            public Vector3 valorePremuto;

            [EnableIf("$IsEditingPress"), Colorato(CYAN), Tooltip("It will be used as you modify the unpressed key size.")]
            public Vector3 valoreDisattivato;

            [EnableIf("$IsEditingPress"), Colorato(GREEN), ReadOnly, Tooltip("The starting size of the key.")]
            public Vector3 valoreIniziale;


            [Colorato(CYAN), EnableIf("$IsPlaying")]
            [HeaderStackable("You cannot modify these parameters while playing.", 10, 210, 18)]
            [SerializeField]
            bool inspector_header_225;
        }
        #endregion

        #region MOVIMENTO CLASS
        /// <summary>
        /// Anima turns valoreIniziale, the captured local position, into the movement target.
        /// </summary>
        [System.Serializable]
        public class Movimento: Animazione
        {
            [EnableIf("$IsEditingPress"), SpaceAttribute(4), Colorato(CYAN), Tooltip("It will be used as you modify the pressed key position.")]
            public Vector3 valorePremuto;

            [EnableIf("$IsEditingPress"), SpaceAttribute(4), Colorato(CYAN), Tooltip("It will be used as you modify the unpressed key position.")]
            public Vector3 valoreDisattivato;

            [EnableIf("$IsEditingPress"), Colorato(GREEN), ReadOnly, Tooltip("The starting position of the key.")]
            public Vector3 valoreIniziale;


            [Colorato(CYAN), EnableIf("$IsPlaying")]
            [HeaderStackable("You cannot modify these parameters while playing.", 10, 210, 18)]
            [SerializeField]
            bool inspector_header_225;
        }
        #endregion

        #region ROTAZIONE CLASS
        /// <summary>
        /// valoreIniziale holds the captured local Euler angles in degrees, which Anima scales into
        /// the rotation target.
        /// </summary>
        [System.Serializable]
        public class Rotazione : Animazione
        {
            [EnableIf("$IsEditingPress"), Colorato(CYAN), Tooltip("It will be used as you modify the pressed button rotation.")]
            public Vector3 valorePremuto;

            [EnableIf("$IsEditingPress"), Colorato(CYAN), Tooltip("It will be used as you modify the unpressed button rotation.")]
            public Vector3 valoreDisattivato;

            [EnableIf("$IsEditingPress"), Colorato(GREEN), ReadOnly, Tooltip("The starting rotation of the button.")]
            public Vector3 valoreIniziale;


            [Colorato(CYAN), EnableIf("$IsPlaying")]
            [HeaderStackable("You cannot modify these parameters while playing.", 10, 210, 18)]
            [SerializeField]
            bool inspector_header_225;
        }
        #endregion

        #region COLORE CLASS
        /// <summary>
        /// valoreIniziale falls back to white in AggiungiElemento when the element has no cached
        /// graphic.
        /// </summary>
        [System.Serializable]
        public class Colore : Animazione
        {
            [EnableIf("$IsEditingPress"), Colorato(CYAN), Tooltip("It will be used as you modify the pressed button color.")]
            public Color valorePremuto;

            [EnableIf("$IsEditingPress"), Colorato(CYAN), Tooltip("It will be used as you modify the unpressed button color.")]
            public Color valoreDisattivato;

            [EnableIf("$IsEditingPress"), Colorato(GREEN), ReadOnly, Tooltip("The starting color of the button.")]
            public Color valoreIniziale;


            [Colorato(CYAN), EnableIf("$IsPlaying")]
            [HeaderStackable("You cannot modify these parameters while playing.", 10, 210, 18)]
            [SerializeField]
            bool inspector_header_225;
        }
        #endregion
    }
    #endregion

    #endregion

    #region VARIABILI
    #region EDITOR

    /// <summary>
    /// The five animation moments: Premi on press, Rilascia on release, Cancella on cancel and on
    /// disable while pressed, Attiva and Disattiva from the activation and focus methods.
    /// </summary>
    public enum TipoAnimazione { Premi, Rilascia, Cancella, Attiva, Disattiva };


    /// <summary>
    /// Master switch: every gesture handler and Update do nothing while it is false. Editing it in
    /// the inspector runs ValoreAttivoCambiatoInspector; at run time Attiva and Disattiva change it
    /// and also play sound, callback and animation.
    /// </summary>
    [OnValueChanged("ValoreAttivoCambiatoInspector")]
    [ToggleBottone]
    [SerializeField]
    bool attivo;


    /// <summary>
    /// Component that recognises gestures on this object; Awake adds one when none is assigned and
    /// otherwise resumes the assigned one.
    /// </summary>
    [Tooltip("It is used to overwrite the component of the object you want to modify its interactivity.\n(This means that the interactivity will be changed to the object with this object attached)")]
    [SerializeField]
    private Touchable touchable;

    [EnableIf("HasTouchable")]
    [ButtonInspector("SetTouchable", "touchable")]
    [SerializeField]
    bool inspector_bottone_280;


    [EnableIf("ComponenteGraficoMancante")]
    [ButtonInspector("ImpostaTouchable", "2. This will add the needed component\nin order for this object to have an effect on the nearby object.")]
    [SerializeField]
    bool inspector_bottone_281;


    /// <summary>
    /// Second gate beside attivo: when false the button ignores input but keeps its current look,
    /// because AttivaInterazione and DisattivaInterazione only flip this flag.
    /// </summary>
    [SerializeField, Tooltip("Enable or disable the interactivity but without putting any grape.")]
    private bool interactable;

    [Tooltip("The logged messages will be recorded in the console.")]
    public bool debug;

    #endregion



    #region SUONO

    [SpaceStackable(0)]
    [SerializeField]
    bool inspector_spaceAttribute_266;

    [ToggleSinistra]
    public bool SUONO;

    [Colorato(DARK_ORANGE), EnableIf("$SUONO")]
    public Suono suono;

    #endregion

    #region CLICK_LONG_PRESS

    [SpaceStackable(0)]
    [SerializeField]
    bool inspector_spaceAttribute_261;

    /// <summary>
    /// Seconds of holding before OnLongPress fires; 0 or below turns long press off, because Update
    /// advances the timer only while HasLongPress is true.
    /// </summary>
    [EnableIf("HasLongPress"), Tooltip("Example: if you leave 1f, when you keep pressed for 1 second,\nit will be recognized as a LongPress.")]
    public float sogliaLongPress;

    #endregion

    public Callback callback = new Callback();


    [SpaceStackable(0)]
    [SerializeField]
    bool inspector_spaceAttribute_2636;

    /// <summary>
    /// Targets animated by Anima in list order; null entries and entries without an object are
    /// skipped there.
    /// </summary>
    [Colorato(PURPLE)]
    [Reordable("gameObject", "elemento.gameObject", "Object n°")]
    public List<Elemento> elementi = new List<Elemento>();


    [ButtonInspector("Get Initial Value", "PrendiValoriIniziali")]
    [SerializeField]
    private bool inspector_bottone_196;


    #endregion


    /// <summary>
    /// True from OnPress until the gesture ends through OnTap, OnCancel or the end of OnPointerUp;
    /// OnRelease and OnCancel return early while it is false.
    /// </summary>
    bool premuto;
    /// <summary>
    /// Seconds held in the current press, reset to 0 by OnPress.
    /// </summary>
    float timerPremuto;

    /// <summary>
    /// Set when the long press fires, so it fires once per press and the following release is not
    /// also counted as a tap.
    /// </summary>
    bool hasLongPressed;
    bool hasExit;

    /// <summary>
    /// The nearest ScrollRect above this object, found once in Awake.
    /// </summary>
    ScrollRect scrollRect; 
    bool isInsideScrollRect;
    bool hasDragged;
    /// <summary>
    /// Set by the ScrollRect listener when the list moves; while true OnPointerUp returns before
    /// releasing. Cleared by OnPress and OnEndDrag.
    /// </summary>
    bool hasCanceled;
    /// <summary>
    /// Raised in OnApplicationQuit so that OnDisable starts no animation while the application
    /// shuts down.
    /// </summary>
    bool isApplicationQuitting = false;



    #region Get/Set
    public bool IsAttivo() { return attivo; }

    private bool HasTouchable() { return touchable != null; }
    public bool IsInteractable() { return interactable; }

    private bool HasLongPress() { return sogliaLongPress > 0; }
    public bool HasDragged() { return hasDragged; }

    public void RimuoviTouchable() { touchable = null; }
    public void SetTouchable(Touchable touchable) { this.touchable = touchable; }
    public void ImpostaTouchable() { touchable = gameObject.AddComponent<Touchable>(); }
    #endregion

    /// <summary>
    /// Resets the gesture flags and prepares collaborators before any input: the scroll listener,
    /// removal of Tocco components, the Touchable, then the starting values of every element.
    /// </summary>
    private void Awake()
    {
        premuto = false;

        isInsideScrollRect = false;
        hasDragged = false;
        hasCanceled = false;


        if (callback == null)
            callback = new Callback();

        // Listener to scroll...
        scrollRect = GetComponentInParent<ScrollRect>();
        // Any change in the ScrollRect that holds the button marks the gesture as cancelled, so
        // scrolling a list does not end in a tap.
        if (scrollRect != null)
            scrollRect.onValueChanged.AddListener(delegate { hasCanceled = true; });

        // This is kept just to avoid the use of the touchable component during its creation ;)
        Tocco[] toccoCallback = GetComponents<Tocco>();
        // Each Tocco on this object is told to remove itself before the Touchable is added or
        // resumed.
        if (toccoCallback != null && toccoCallback.Length > 0)
        {
            foreach (Tocco tocco in toccoCallback)
                tocco.Rimuovi();
        }

        // Adds the component (Touchable) that will recognize the gestures performed on this object.
        if (touchable == null)
            touchable = gameObject.AddComponent<Touchable>();
        else
            touchable.ResumeAll();

        isApplicationQuitting = false;

        // Saves the initial values
        SalvaValoriIniziali();
    }

    /// <summary>
    /// Starting values are captured again after every Awake has run; AggiungiElemento runs second,
    /// so its defaults win for elements without an object or graphic.
    /// </summary>
    private void Start()
    {
        ImpostaValoriIniziali();
        AggiungiElemento();
    }

    /// <summary>
    /// For each element stores the current transform values as the starting point, or defaults when
    /// the object is missing: scale (1,1,1), position and rotation zero, and white when no graphic
    /// is cached.
    /// </summary>
    private void AggiungiElemento()
    {
        elementi.ForEach(elemento =>
        {
            // Copia Scala Iniziale
            elemento.scala.valoreIniziale = elemento.gameObject == null
            ? Vector3.one
            : elemento.scala.usaRectTransform
            ? elemento.gameObject.GetComponent<RectTransform>().localScale
            : elemento.gameObject.transform.localScale;

            // Copia Posizione Iniziale
            elemento.movimento.valoreIniziale = elemento.gameObject == null
            ? Vector3.zero
            : elemento.gameObject.transform.localPosition;

            // Copia Rotazione Iniziale
            elemento.rotazione.valoreIniziale = elemento.gameObject == null
            ? Vector3.zero
            : elemento.gameObject.transform.localEulerAngles;

            // Copia Colore Iniziale
            elemento.colore.valoreIniziale = elemento.graphic == null
            ? Color.white
            : elemento.graphic.color;
        });
    }

    /// <summary>
    /// Same capture as AggiungiElemento for one element, then appends it so later gestures animate
    /// it too. The element and its four channel objects must be non-null, since their fields are
    /// written without checks.
    /// </summary>
    public void AggiungiElementoRuntime(Elemento elemento)
    {
        elemento.scala.valoreIniziale = elemento.gameObject == null
           ? Vector3.one
           : elemento.scala.usaRectTransform
           ? elemento.gameObject.GetComponent<RectTransform>().localScale
           : elemento.gameObject.transform.localScale;

        elemento.movimento.valoreIniziale = elemento.gameObject == null
        ? Vector3.zero
        : elemento.gameObject.transform.localPosition;

        elemento.rotazione.valoreIniziale = elemento.gameObject == null
        ? Vector3.zero
        : elemento.gameObject.transform.localEulerAngles;

        elemento.colore.valoreIniziale = elemento.graphic == null
        ? Color.white
        : elemento.graphic.color;

        elementi.Add(elemento);
    }




    #region BOTTONE

    #region TOUCHE INPUT

    #region Started, Ended
    /// <summary>
    /// EventSystem entry points; the pointer data is not used, and all logic lives in the
    /// parameterless overloads below.
    /// </summary>
    public void OnPointerDown(PointerEventData pointer)
    {
        OnPointerDown();
    }
    public void OnPointerUp(PointerEventData pointer)
    {
        OnPointerUp();
    }
    public void OnBeginDrag(PointerEventData pointer)
    {
        OnBeginDrag();
    }
    public void OnDrag(PointerEventData pointer)
    {
        OnDrag();
    }
    public void OnEndDrag(PointerEventData pointer)
    {
        OnEndDrag();
    }
    public void OnPointerExit(PointerEventData pointer)
    {
        OnPointerExit();
    }
    #endregion

    #region Tocco

    /// <summary>
    /// Same routing for events delivered by a Tocco, so both input paths share one gesture state.
    /// </summary>
    public void OnPointerDown(Tocco tocco)
    {
        OnPointerDown();
    }
    public void OnPointerUp(Tocco tocco)
    {
        OnPointerUp();
    }
    public void OnBeginDrag(Tocco tocco)
    {
        OnBeginDrag();
    }
    public void OnDrag(Tocco tocco)
    {
        OnDrag();
    }
    public void OnEndDrag(Tocco tocco)
    {
        OnEndDrag();
    }
    public void OnPointerExit(Tocco tocco)
    {
        OnPointerExit();
    }

    #endregion

    #endregion



    #region Trigger Gestures
    /// <summary>
    /// Each press starts a new gesture: OnPress clears hasCanceled, so a scroll only cancels the
    /// press it happened in.
    /// </summary>
    public void OnPointerDown()
    {
        // Ignored while inactive or not interactable, so no press state starts and no animation
        // plays.
        if (!attivo || !IsInteractable()) return;
        OnPress();
    }
    /// <summary>
    /// The release must run before the tap check. OnRelease returns early when premuto is false,
    /// and OnTap clears premuto. Swapping these two calls would drop the release callback and its
    /// animation. A press that fired a long press ends with the release alone, not a tap.
    /// </summary>
    public void OnPointerUp()
    {
        // Returns before any release work while the button is off or the gesture was cancelled by
        // scrolling.
        if (!attivo || !IsInteractable() || hasCanceled) return;
        OnRelease();

        if (premuto && !hasLongPressed)
            OnTap();
        premuto = false;
    }
    /// <summary>
    /// Marks a drag in progress; OnDrag then calls OnCancel on every drag frame, and OnCancel's
    /// premuto check keeps that to one real cancel.
    /// </summary>
    public void OnBeginDrag()
    {
        if (!attivo || !IsInteractable()) return;
        if (isInsideScrollRect) return;

        hasDragged = true;
        if (callback != null) { callback.onBeginDrag?.Invoke(); }
    }
    public void OnDrag()
    {
        if (!attivo || !IsInteractable()) return;
        if (isInsideScrollRect) return;

        if (callback != null) { callback.onDrag?.Invoke(); }
        if (hasDragged)
            OnCancel();
    }
    /// <summary>
    /// Ending a drag clears hasCanceled, so a scroll that moved during the drag no longer blocks a
    /// later release.
    /// </summary>
    public void OnEndDrag()
    {
        if (!attivo || !IsInteractable()) return;
        if (isInsideScrollRect) return;

        hasDragged = false;
        hasCanceled = false;
        if (callback != null) { callback.onEndDrag?.Invoke(); }
    }
    /// <summary>
    /// Leaving the object cancels the press; OnCancel returns when nothing is pressed, so moving
    /// over the button without pressing has no effect beyond setting hasExit.
    /// </summary>
    public void OnPointerExit()
    {
        if (!attivo || !IsInteractable()) return;

        hasExit = true;
        OnCancel();
    }
    #endregion


    /// <summary>
    /// Runs the hold and long-press logic once per frame while the button is pressed and enabled.
    /// </summary>
    private void Update()
    {
        if (attivo && IsInteractable())
        {
            if (premuto)
                OnKeep();

            #region LONG PRESS
            if (HasLongPress() && premuto)
            {
                // Example: sogliaLongPress 1 at 60 frames per second reaches the threshold after
                // about 60 frames; the flag then stops it firing again until the next OnPress
                // resets it.
                timerPremuto += Time.deltaTime;

                // LongPress
                if (timerPremuto >= sogliaLongPress && !hasLongPressed)
                {
                    OnLongPress();
                    hasLongPressed = true;
                }
            }
            #endregion
        }
    }
    #region Events

    /// <summary>
    /// Sound, then the state reset for a new gesture, then the onPress callback and the Premi
    /// animation, so listeners already see premuto true.
    /// </summary>
    private void OnPress()
    {
        Suona(Suono.TipoSuono.OnPress);

        DebugPrint("OnPress");

        premuto = true;
        hasLongPressed = false;
        hasExit = false;
        hasCanceled = false;
        timerPremuto = 0;


        #region callback
        if (callback != null) { callback.onPress?.Invoke(); }
        #endregion

        Anima(TipoAnimazione.Premi);
    }

    /// <summary>
    /// The tap sound plays before the premuto check, so it plays even when that check returns
    /// early; OnPointerUp only calls this while premuto is true.
    /// </summary>
    private void OnTap()
    {
        Suona(Suono.TipoSuono.OnTap);

        if (!premuto) return;
        premuto = false;

        DebugPrint("OnTap");

        #region callback
        if (callback != null) { callback.onTap?.Invoke(); }
        #endregion
    }


    /// <summary>
    /// Called once per press from Update; it plays no animation and leaves premuto set, so the
    /// following release still fires onRelease and Rilascia.
    /// </summary>
    private void OnLongPress()
    {
        Suona(Suono.TipoSuono.OnLongPress);

        DebugPrint("OnLongPress");

        #region callback
        if (callback != null) { callback.onLongPress?.Invoke(); }
        #endregion
    }

    /// <summary>
    /// Fires every frame while pressed, so its listeners run at frame rate.
    /// </summary>
    private void OnKeep()
    {
        DebugPrint("OnKeep");

        #region callback
        if (callback != null) { callback.onKeep?.Invoke(); }
        #endregion
    }

    /// <summary>
    /// Ends the gesture without a tap: premuto is cleared first, so a repeated cancel from OnDrag
    /// or OnPointerExit returns early, then sound, onExit and the Cancella animation follow.
    /// </summary>
    private void OnCancel()
    {
        if (!premuto) return;
        premuto = false;

        Suona(Suono.TipoSuono.OnCancel);

        DebugPrint("OnCancel");

        #region callback
        if (callback != null) { callback.onExit?.Invoke(); }
        #endregion

        Anima(TipoAnimazione.Cancella);
    }

    /// <summary>
    /// Leaves premuto set; OnPointerUp clears it after deciding whether the release also counts as
    /// a tap.
    /// </summary>
    private void OnRelease()
    {
        if (!premuto) return;

        DebugPrint("OnRelease");

        #region callback
        if (callback != null) { callback.onRelease?.Invoke(); }
        #endregion

        Anima(TipoAnimazione.Rilascia);
    }
    #endregion

    #region EVENTO SUONO

    /// <summary>
    /// Plays a one-shot sound on a temporary AudioSource added to this object and destroyed after
    /// the clip's length in seconds, so each call gets its own source and overlapping sounds do not
    /// cut each other off.
    /// </summary>
    private void Suona(Suono.TipoSuono tipoSuono)
    {
        Suono suonoBottone = suono;

        // Silent when SUONO is off, no Suono is set, or the requested slot or its clip is missing.
        if (!SUONO || suonoBottone == null || suonoBottone.PrendiParametriInBaseAlTipoSuono(tipoSuono) == null || suonoBottone.PrendiParametriInBaseAlTipoSuono(tipoSuono).suono == null)
            return;

        ParametriSuono parametriSuono = suonoBottone.PrendiParametriInBaseAlTipoSuono(tipoSuono);
        // Example: pitch 1 and randomPitch 0.2 give a pitch drawn by Random.Range between 0.8 and
        // 1.2.
        float pitchToSet = parametriSuono.pitch + UnityEngine.Random.Range(-parametriSuono.randomPitch, parametriSuono.randomPitch);

        AudioSource sorgenteSuono = this.gameObject.AddComponent<AudioSource>();
        sorgenteSuono.playOnAwake = false;
        sorgenteSuono.clip = parametriSuono.suono;
        sorgenteSuono.volume = parametriSuono.volume;
        sorgenteSuono.pitch = pitchToSet;
        sorgenteSuono.Play();

        Destroy(sorgenteSuono, parametriSuono.suono.length);

    }
    #endregion

    #region DEBUG

    public void DebugPrint(object mess)
    {
        if (!debug) return;
        Debug.Log(mess);
    }
    #endregion

    #region EDITOR

    /// <summary>
    /// Called by Unity in the editor when the component is added or reset: restores defaults,
    /// reuses or adds a Touchable and initialises it, and drops all elements and callbacks.
    /// </summary>
    private void Reset()
    {
        attivo = true;
        interactable = true;

        debug = false;
        sogliaLongPress = 0;

        inspector_spaceAttribute_266 = false;
        inspector_spaceAttribute_261 = false;
        inspector_spaceAttribute_2636 = false;
        inspector_bottone_196 = false;

        touchable = GetComponent<Touchable>();
        if (touchable == null)
            touchable = gameObject.AddComponent<Touchable>();
        touchable.Inizializza();


        SUONO = false;

        elementi = new List<Bottone.Elemento>();
        callback = new Bottone.Callback();
    }

    private void OnApplicationQuit()
    {
        isApplicationQuitting = true;
    }

    /// <summary>
    /// Snaps the elements back with the Cancella animation when the component is disabled
    /// mid-press. The activeInHierarchy check returns when the whole object is being deactivated,
    /// since coroutines cannot start on an inactive object; with istantaneo true each coroutine has
    /// duration 0 and writes its final value during the StartCoroutine call itself.
    /// </summary>
    private void OnDisable()
    {
        if (!gameObject.activeInHierarchy) return;

        if (!attivo || !premuto || isApplicationQuitting) return;

        Anima(TipoAnimazione.Cancella, true);
    }

    #endregion

    #endregion

    #region ANIMAZIONI

    /// <summary>
    /// For each element, fetches the slot for tipoAnimazione from all four channels, reads the
    /// current values, builds a target per channel and starts one coroutine per channel that is on
    /// and whose slot has a curve. istantaneo makes every duration 0, so values change at once.
    /// </summary>
    private void Anima(TipoAnimazione tipoAnimazione, bool istantaneo = false)
    {
        elementi.ForEach(elemento =>
        {
            if (elemento == null || elemento.gameObject == null) return;

            #region Parametri animazione iniziali
            // Later steps read curva and durata from these slots even for channels that are off,
            // so every channel's slots are expected to be set.
            ParametriAnimazione pm = elemento.scala.PrendiParametriInBaseAlTipoAnimazione(tipoAnimazione);
            ParametriAnimazione pmL = elemento.movimento.PrendiParametriInBaseAlTipoAnimazione(tipoAnimazione);
            ParametriAnimazione pmR = elemento.rotazione.PrendiParametriInBaseAlTipoAnimazione(tipoAnimazione);
            ParametriAnimazione pmC = elemento.colore.PrendiParametriInBaseAlTipoAnimazione(tipoAnimazione);
            #endregion

            #region Transform iniziali
            RectTransform t = elemento.gameObject.GetComponent<RectTransform>();

            Vector3 scalaDaAnimare = elemento.scala.usaRectTransform
             ? t.localScale
             : elemento.gameObject.transform.localScale;

            Vector3 posizioneDaAnimare = elemento.gameObject.transform.localPosition;

            Vector3 rotazioneDaAnimare = elemento.gameObject.transform.localEulerAngles;

            // Without a cached graphic the current colour is taken as default(Color), which is
            // transparent black.
            Color coloreDaAnimare = elemento.graphic ? elemento.graphic.color : default(Color);
            #endregion

            #region Valori finali
            // The target scale is the base value times the curve value at 1, divided by
            // durata. Example: base (1,1,1), curve ending at 1.2 and durata 0.6 give
            // (2,2,2). With usaRectTransform, the base is the rect width and height with z set to
            // 0. With the channel off, the current scale is kept.
            Vector3 scalaDaImpostare = elemento.SCALA ? elemento.scala.usaRectTransform ?
            new Vector3(t.rect.width, t.rect.height, 0) *
            pm.curva.Evaluate(1) / pm.durata :
            elemento.scala.valoreIniziale *
            pm.curva.Evaluate(1) / pm.durata

            :

            scalaDaAnimare
            ;

            // The position target is the captured start times the curve value at 1, divided by
            // durata. Example: start (10,0,0), a curve ending at 1 and durata 0.5 give (20,0,0).
            // With the channel off, the current position is kept.
            Vector3 posizioneDaImpostare = elemento.MOVIMENTO
                 ? Vector3.zero +
                   pmL.curva.Evaluate(1) * (elemento.movimento.valoreIniziale) / pmL.durata
                 : posizioneDaAnimare
            ;

            // Rotation uses the same rule on the captured Euler angles; example: start (0,0,90),
            // curve ending at 1 and durata 1 give (0,0,90).
            Vector3 rotazioneDaImpostare = elemento.ROTAZIONE
             ? Vector3.zero + pmR.curva.Evaluate(1) * (elemento.rotazione.valoreIniziale) / pmR.durata
             : rotazioneDaAnimare
            ;

            // The colour target scales all four components of the captured colour, alpha included,
            // by the same factor as the other channels.
            Color coloreDaImpostare = elemento.COLORE
            ? pmC.curva.Evaluate(1) * (elemento.colore.valoreIniziale) / pmC.durata
            : coloreDaAnimare
            ;
            #endregion

            #region Valori intermedi di transizione
            // Each coroutine's end value lies between the current value and the target at the
            // fraction given by the curve at 1. Example: current scale (1,1,1), target (2,2,2) and
            // a curve ending at 0.5 give (1.5,1.5,1.5); istantaneo uses 1, the full target.
            // Vector3.Lerp clamps the fraction to 0..1.
            Vector3 scalaDaImpostareDalluogo = Vector3.Lerp(elemento.scala.usaRectTransform
                     ? t.localScale
                     : elemento.gameObject.transform.localScale,
                     scalaDaImpostare,
                     istantaneo ? 1 : pm.curva.Evaluate(1));

            Vector3 posizioneDaImpostareDalluogo = Vector3.Lerp(elemento.gameObject.transform.localPosition,
                    posizioneDaImpostare,
                    istantaneo ? 1 : pmL.curva.Evaluate(1));

            // The start here is read from the world rotation while AnimaRotazione writes local
            // Euler angles; the two agree only when the parents are not rotated.
            Vector3 rotazioneDaImpostareDalluogo = Vector3.Lerp(elemento.gameObject.transform.rotation.eulerAngles,
                    rotazioneDaImpostare,
                    istantaneo ? 1 : pmR.curva.Evaluate(1));

            Color coloreDaImpostareDalluogo = Color.Lerp(elemento.graphic == null ? default(Color) : elemento.graphic.color,
                coloreDaImpostare,
                istantaneo ? 1 : pmC.curva.Evaluate(1));
            #endregion

            // Costante per eseguire le animazioni in base alle variabili inserite nell'editor
            // (the scale's; movement, rotation and colour take the duration of their own slot)
            float runtimeFattoreMoltiplicazione = istantaneo ? 0 : pm.durata;


            #region SCALA
            // A channel animates only when its toggle is on and the slot for this moment has a
            // curve; the five-way check mirrors PrendiParametriInBaseAlTipoAnimazione. The scale
            // coroutine takes runtimeFattoreMoltiplicazione as its duration.
            if (elemento.SCALA &&
                (tipoAnimazione.Equals(TipoAnimazione.Premi) && elemento.scala.onPress.curva != null ||
                tipoAnimazione.Equals(TipoAnimazione.Rilascia) && elemento.scala.onRelease.curva != null ||
                tipoAnimazione.Equals(TipoAnimazione.Cancella) && elemento.scala.onCancel.curva != null ||
                tipoAnimazione.Equals(TipoAnimazione.Attiva) && elemento.scala.onActivate.curva != null ||
                tipoAnimazione.Equals(TipoAnimazione.Disattiva) && elemento.scala.onDeactivate.curva != null)
                ) StartCoroutine(AnimaScala(elemento.gameObject, scalaDaImpostareDalluogo, runtimeFattoreMoltiplicazione, t, elemento.scala.valoreIniziale, elemento.scala.usaRectTransform));
            #endregion

            #region MOVIMENTO
            // Movement, rotation and colour take the duration of their own slot, or 0 when
            // istantaneo.
            if (elemento.MOVIMENTO &&
                (tipoAnimazione.Equals(TipoAnimazione.Premi) && elemento.movimento.onPress.curva != null ||
                tipoAnimazione.Equals(TipoAnimazione.Rilascia) && elemento.movimento.onRelease.curva != null ||
                tipoAnimazione.Equals(TipoAnimazione.Cancella) && elemento.movimento.onCancel.curva != null ||
                tipoAnimazione.Equals(TipoAnimazione.Attiva) && elemento.movimento.onActivate.curva != null ||
                tipoAnimazione.Equals(TipoAnimazione.Disattiva) && elemento.movimento.onDeactivate.curva != null)
                ) StartCoroutine(AnimaMovimento(elemento.gameObject, posizioneDaImpostareDalluogo, istantaneo ? 0 : pmL.durata));
            #endregion

            #region ROTAZIONE
            if (elemento.ROTAZIONE &&
               (tipoAnimazione.Equals(TipoAnimazione.Premi) && elemento.rotazione.onPress.curva != null ||
               tipoAnimazione.Equals(TipoAnimazione.Rilascia) && elemento.rotazione.onRelease.curva != null ||
               tipoAnimazione.Equals(TipoAnimazione.Cancella) && elemento.rotazione.onCancel.curva != null ||
               tipoAnimazione.Equals(TipoAnimazione.Attiva) && elemento.rotazione.onActivate.curva != null ||
               tipoAnimazione.Equals(TipoAnimazione.Disattiva) && elemento.rotazione.onDeactivate.curva != null)
               ) StartCoroutine(AnimaRotazione(elemento.gameObject, rotazioneDaImpostareDalluogo, istantaneo ? 0 : pmR.durata));
            #endregion

            #region COLORE
            // The colour coroutine starts from the graphic's current colour, or black without one,
            // in which case AnimaColore stops at once.
            if (elemento.COLORE &&
               (tipoAnimazione.Equals(TipoAnimazione.Premi) && elemento.colore.onPress.curva != null ||
               tipoAnimazione.Equals(TipoAnimazione.Rilascia) && elemento.colore.onRelease.curva != null ||
               tipoAnimazione.Equals(TipoAnimazione.Cancella) && elemento.colore.onCancel.curva != null ||
               tipoAnimazione.Equals(TipoAnimazione.Attiva) && elemento.colore.onActivate.curva != null ||
               tipoAnimazione.Equals(TipoAnimazione.Disattiva) && elemento.colore.onDeactivate.curva != null)
               ) StartCoroutine(AnimaColore(elemento.graphic, coloreDaImpostareDalluogo, elemento.graphic ? elemento.graphic.color : Color.black, istantaneo ? 0 : pmC.durata));
            #endregion

        });
    }

    /// <summary>
    /// Brings the scale from its current value to the target in durata seconds (at once when durata is 0).
    /// </summary>
    private System.Collections.IEnumerator AnimaScala(GameObject oggetto, Vector3 scala, float durata, RectTransform rectTransform, Vector3 scalaIniziale, bool usaRectTransform)
    {
        // RectTransform derives from Transform and sits on the same object, so both branches
        // change the same localScale.
        Transform bersaglio = usaRectTransform && rectTransform != null ? rectTransform : oggetto.transform;
        Vector3 partenza = bersaglio.localScale;
        // Example: durata 0.3 at 60 frames per second gives about 18 steps with fraction
        // tempo/durata rising from 0; the final line sets the exact target, which is the only
        // write when durata is 0.
        for (float tempo = 0; tempo < durata; tempo += Time.deltaTime)
        {
            bersaglio.localScale = Vector3.Lerp(partenza, scala, tempo / durata);
            yield return null;
        }
        bersaglio.localScale = scala;
    }

    /// <summary>
    /// Same frame-by-frame lerp as AnimaScala on localPosition, from the position read when the
    /// coroutine starts.
    /// </summary>
    private System.Collections.IEnumerator AnimaMovimento(GameObject oggetto, Vector3 posizione, float durata)
    {
        Vector3 partenza = oggetto.transform.localPosition;
        for (float tempo = 0; tempo < durata; tempo += Time.deltaTime)
        {
            oggetto.transform.localPosition = Vector3.Lerp(partenza, posizione, tempo / durata);
            yield return null;
        }
        oggetto.transform.localPosition = posizione;
    }

    /// <summary>
    /// Lerps the Euler angles component by component, so a move from 350 to 10 degrees sweeps
    /// through 340 degrees rather than 20.
    /// </summary>
    private System.Collections.IEnumerator AnimaRotazione(GameObject oggetto, Vector3 rotazione, float durata)
    {
        Vector3 partenza = oggetto.transform.localEulerAngles;
        for (float tempo = 0; tempo < durata; tempo += Time.deltaTime)
        {
            oggetto.transform.localEulerAngles = Vector3.Lerp(partenza, rotazione, tempo / durata);
            yield return null;
        }
        oggetto.transform.localEulerAngles = rotazione;
    }

    /// <summary>
    /// Has no effect when there is no graphic; otherwise the same lerp as the other channels,
    /// starting from the partenza passed by Anima.
    /// </summary>
    private System.Collections.IEnumerator AnimaColore(Graphic graphic, Color colore, Color partenza, float durata)
    {
        if (graphic == null) yield break;
        for (float tempo = 0; tempo < durata; tempo += Time.deltaTime)
        {
            graphic.color = Color.Lerp(partenza, colore, tempo / durata);
            yield return null;
        }
        graphic.color = colore;
    }

    #endregion

    #region ATTIVA/DISATTIVA

    /// <summary>
    /// Attiva il bottone se disattivato
    /// </summary>
    /// <param name="animazioneIstantantea"> Se true, l'animazione non verrà eseguita </param>
    public void Attiva(bool animazioneIstantantea = false)
    {
        // Does nothing when already active, so sound, onAttiva and the Attiva animation play only
        // on a real change.
        if (attivo) return;

        attivo = true;
        Suona(Suono.TipoSuono.OnActivate);
        if (callback != null) { callback.onAttiva?.Invoke(); }
        Anima(TipoAnimazione.Attiva, animazioneIstantantea);
    }
    /// <summary>
    /// A call to Attiva() with no arguments binds to this overload rather than the
    /// optional-parameter one, and plays the animation.
    /// </summary>
    public void Attiva() { Attiva(false); }

    /// <summary>
    /// Disattiva il bottone se attivato
    /// </summary>
    /// <param name="animazioneIstantantea"> Se true, l'animazione non verrà eseguita </param>
    public void Disattiva(bool animazioneIstantantea = false)
    {
        // Does nothing when already inactive; after this, gestures are ignored until Attiva runs.
        if (!attivo) return;

        attivo = false;
        Suona(Suono.TipoSuono.OnDeactivate);
        if (callback != null) { callback.onDisattiva?.Invoke(); }
        Anima(TipoAnimazione.Disattiva, animazioneIstantantea);
    }
    public void Disattiva() { Disattiva(false); }

    /// <summary>
    /// Anima il bottone come attivato o disattivato senza cambiare se prende i tocchi
    /// </summary>
    public void EntraInFocus() { Anima(TipoAnimazione.Attiva); }
    /// <summary>
    /// Plays the Disattiva animation only; attivo and interactable stay as they are.
    /// </summary>
    public void EsciDaFocus() { Anima(TipoAnimazione.Disattiva); }
    #endregion

    #region ATTIVA/DISATTIVA INTERAZIONE
    /// <summary>
    /// Only flips the flag: no sound, callback or animation.
    /// </summary>
    public void AttivaInterazione()
    {
        interactable = true;
    }
    public void DisattivaInterazione()
    {
        interactable = false;
    }
    #endregion

    #region EDITOR

    /// <summary>
    /// Runs from the inspector when attivo changes. In play mode the starting values are captured
    /// again first, so the instant Attiva or Disattiva animation is built from the current
    /// transforms.
    /// </summary>
    private void ValoreAttivoCambiatoInspector()
    {
        if(Application.isPlaying)
        {
            ImpostaValoriIniziali();
            AggiungiElemento();
        }

        Anima(attivo ? TipoAnimazione.Attiva : TipoAnimazione.Disattiva, true);
    }

    /// <summary>
    /// Salva le dimensioni iniziali del pulsante
    /// </summary>
    private void SalvaValoriIniziali()
    {
        elementi.ForEach(elemento =>
        {
            // Elements without an object keep their stored values; without a cached graphic the
            // stored colour is kept too.
            if (elemento.gameObject != null)
            {
                elemento.scala.valoreIniziale = elemento.scala.usaRectTransform
                    ? elemento.gameObject.GetComponent<RectTransform>().localScale
                    : elemento.gameObject.transform.localScale;

                elemento.movimento.valoreIniziale = elemento.gameObject.transform.localPosition;
                elemento.rotazione.valoreIniziale = elemento.gameObject.transform.localEulerAngles;
                elemento.colore.valoreIniziale = elemento.graphic == null ? elemento.colore.valoreIniziale : elemento.graphic.color;
            }
        });
    }

    /// <summary>
    /// Delegates to each element's PrendiValoriIniziali, passing attivo only while playing and
    /// false otherwise.
    /// </summary>
    private void ImpostaValoriIniziali()
    {
        elementi.ForEach(elemento =>
        {
            elemento.PrendiValoriIniziali(Application.isPlaying ? attivo : false);
        });
    }
    #endregion
}
