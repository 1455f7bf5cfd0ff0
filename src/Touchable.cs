using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Recognises the gestures made on this object: the pointer events that reach it become Tocco
/// components (one per finger) and the events of eventiTocco (press, enter, keep, exit, release,
/// drag, tap, long press, swipe, double tap, cancel); two fingers together make a Gesture, whose
/// pinch, pan and rotation go to eventiGesture.
/// </summary>
public class Touchable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler
{
    public EventiTocco eventiTocco;
    public EventiGesture eventiGesture;

    [Header("Soglie")]
    [Tooltip("Seconds a finger must stay down, without dragging, for a long press.")]
    public float sogliaLongPress = .5f;
    [Tooltip("A drag shorter than these seconds and longer than sogliaSwipe pixels is a swipe.")]
    public float tempoSwipe = .3f;
    public float sogliaSwipe = 50f;
    [Tooltip("A second tap within these seconds and sogliaDoubleTap pixels of the first is a double tap.")]
    public float tempoDoubleTap = .3f;
    public float sogliaDoubleTap = 40f;
    [Tooltip("Pixels of change in the fingers' distance, in their centre and degrees of turn that start a pinch, a pan and a rotation.")]
    public float sogliaPinch = 10f;
    public float sogliaPan = 10f;
    public float sogliaRotazione = 5f;

    private readonly Dictionary<int, Tocco> tocchi = new Dictionary<int, Tocco>();
    private Gesture gesture;
    private IstanzaTap ultimoTap;

    void Awake()
    {
        this.Inizializza();
    }

    /// <summary>
    /// Creates the missing events and forgets every touch in progress.
    /// </summary>
    public void Inizializza()
    {
        if (this.eventiTocco == null) this.eventiTocco = new EventiTocco();
        EventiTocco t = this.eventiTocco;
        if (t.onPress == null) t.onPress = new EventoTocco();
        if (t.onEnter == null) t.onEnter = new EventoTocco();
        if (t.onKeep == null) t.onKeep = new EventoTocco();
        if (t.onExit == null) t.onExit = new EventoTocco();
        if (t.onRelease == null) t.onRelease = new EventoTocco();
        if (t.onBeginDrag == null) t.onBeginDrag = new EventoTocco();
        if (t.onDrag == null) t.onDrag = new EventoTocco();
        if (t.onTap == null) t.onTap = new EventoTocco();
        if (t.onLongPress == null) t.onLongPress = new EventoTocco();
        if (t.onSwipe == null) t.onSwipe = new EventoTocco();
        if (t.onDoubleTap == null) t.onDoubleTap = new EventoTocco();
        if (t.onCancel == null) t.onCancel = new EventoTocco();

        if (this.eventiGesture == null) this.eventiGesture = new EventiGesture();
        EventiGesture g = this.eventiGesture;
        if (g.onGestureBegin == null) g.onGestureBegin = new EventoGesture();
        if (g.onGestureKeep == null) g.onGestureKeep = new EventoGesture();
        if (g.onPinchBegin == null) g.onPinchBegin = new EventoGesture();
        if (g.onPinchChanged == null) g.onPinchChanged = new EventoGesture();
        if (g.onPanBegin == null) g.onPanBegin = new EventoGesture();
        if (g.onPanChanged == null) g.onPanChanged = new EventoGesture();
        if (g.onRotateBegin == null) g.onRotateBegin = new EventoGesture();
        if (g.onRotateChanged == null) g.onRotateChanged = new EventoGesture();
        if (g.onGestureEnd == null) g.onGestureEnd = new EventoGesture();
        if (g.onGestureCancel == null) g.onGestureCancel = new EventoGesture();

        this.RimuoviTocchi();
        this.gesture = null;
        this.ultimoTap = null;
    }

    /// <summary>
    /// Starts recognising again from a clean state: touches left on the object are dropped.
    /// </summary>
    public void ResumeAll()
    {
        this.enabled = true;
        this.RimuoviTocchi();
        this.gesture = null;
    }

    private void RimuoviTocchi()
    {
        foreach (Tocco tocco in this.tocchi.Values)
            if (tocco != null) tocco.Rimuovi();
        this.tocchi.Clear();
    }

    public void OnPointerDown(PointerEventData pointer)
    {
        if (!this.enabled) return;
        Tocco tocco = this.gameObject.AddComponent<Tocco>();
        tocco.Inizializza(this, pointer.pointerId, pointer.position);
        this.tocchi[pointer.pointerId] = tocco;
        this.eventiTocco.onPress.Invoke(tocco);

        if (this.tocchi.Count == 2 && this.gesture == null)
        {
            List<Tocco> lista = new List<Tocco>(this.tocchi.Values);
            this.gesture = new Gesture(this, lista[0], lista[1]);
        }
    }

    public void OnPointerEnter(PointerEventData pointer)
    {
        if (!this.tocchi.TryGetValue(pointer.pointerId, out Tocco tocco) || tocco.isDentro) return;
        tocco.isDentro = true;
        this.eventiTocco.onEnter.Invoke(tocco);
    }

    public void OnPointerExit(PointerEventData pointer)
    {
        if (!this.tocchi.TryGetValue(pointer.pointerId, out Tocco tocco) || !tocco.isDentro) return;
        tocco.isDentro = false;
        this.eventiTocco.onExit.Invoke(tocco);
    }

    public void OnBeginDrag(PointerEventData pointer)
    {
        if (!this.tocchi.TryGetValue(pointer.pointerId, out Tocco tocco)) return;
        tocco.Aggiorna(pointer.position);
        tocco.isTrascinando = true;
        this.eventiTocco.onBeginDrag.Invoke(tocco);
    }

    public void OnDrag(PointerEventData pointer)
    {
        if (!this.tocchi.TryGetValue(pointer.pointerId, out Tocco tocco)) return;
        tocco.Aggiorna(pointer.position);
        this.eventiTocco.onDrag.Invoke(tocco);
    }

    /// <summary>
    /// The release always comes first; then a quick long drag is a swipe, and a touch that did not
    /// drag, long press or leave the object is a tap (and a double tap when it follows a tap close
    /// by). A finger lifted during a gesture ends the gesture instead, and the gesture's fingers
    /// with it.
    /// </summary>
    public void OnPointerUp(PointerEventData pointer)
    {
        if (!this.tocchi.TryGetValue(pointer.pointerId, out Tocco tocco)) return;
        if (pointer.position != tocco.posizioneSchermo) tocco.Aggiorna(pointer.position);
        this.tocchi.Remove(pointer.pointerId);

        this.eventiTocco.onRelease.Invoke(tocco);

        if (this.gesture != null)
        {
            this.gesture.Distruggi();
            foreach (Tocco dito in new[] { this.gesture.tocco_1, this.gesture.tocco_2 })
                if (this.tocchi.Remove(dito.idDito)) dito.Rimuovi();
            this.gesture = null;
        }
        else if (tocco.isTrascinando)
        {
            if (tocco.Durata <= this.tempoSwipe && tocco.Spostamento.magnitude >= this.sogliaSwipe)
                this.eventiTocco.onSwipe.Invoke(tocco);
        }
        else if (!tocco.hasLongPressed && tocco.isDentro)
        {
            this.eventiTocco.onTap.Invoke(tocco);
            if (this.ultimoTap != null && this.ultimoTap.IsViva() && this.ultimoTap.IsVicina(tocco.posizioneSchermo))
            {
                this.ultimoTap = null;
                this.eventiTocco.onDoubleTap.Invoke(tocco);
            }
            else this.ultimoTap = new IstanzaTap(this, tocco.posizioneSchermo);
        }

        tocco.Rimuovi();
    }

    void Update()
    {
        foreach (Tocco tocco in new List<Tocco>(this.tocchi.Values))
        {
            this.eventiTocco.onKeep.Invoke(tocco);
            if (!tocco.hasLongPressed && !tocco.isTrascinando && tocco.Durata >= this.sogliaLongPress)
            {
                tocco.hasLongPressed = true;
                this.eventiTocco.onLongPress.Invoke(tocco);
            }
        }

        if (this.gesture != null) this.gesture.Update();
    }

    /// <summary>
    /// Touches held when the object is switched off are cancelled.
    /// </summary>
    void OnDisable()
    {
        if (this.gesture != null)
        {
            this.gesture.Cancella();
            this.gesture = null;
        }
        foreach (Tocco tocco in this.tocchi.Values)
        {
            this.eventiTocco.onCancel.Invoke(tocco);
            tocco.Rimuovi();
        }
        this.tocchi.Clear();
    }
}
