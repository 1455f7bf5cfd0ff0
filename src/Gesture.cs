/*
 * Follows a two-finger gesture on a Touchable, measuring the screen and world midpoint, the
 * distance between the touches and their screen angle. The constructor records these values as the
 * starting baseline and raises the begin event. Update is called once a frame: it raises per-frame
 * deltas and raises pinch, pan and rotate events once each motion passes its threshold. Distruggi
 * or Cancella close the gesture, and every event goes to the Touchable's eventiGesture with this
 * gesture as argument.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
[Serializable]
public class Gesture {
    [NonSerialized]
    private Touchable manager;
    [NonSerialized]
    public Tocco tocco_1;
    [NonSerialized]
    public Tocco tocco_2;
    [NonSerialized]
    public GameObject gameObject;
    [NonSerialized]
    public float tempoGesture;
    [NonSerialized]
    public float tempoInizioGesture;
    [NonSerialized]
    public float tempoFineGesture;
    [NonSerialized]
    public Vector3 posizioneMediaInizialeScreen;
    [NonSerialized]
    public Vector3 posizioneMediaInizialeWorld;
    [NonSerialized]
    public Vector3 posizioneMediaScreen;
    [NonSerialized]
    public Vector3 posizioneMediaWorld;
    [NonSerialized]
    public Vector3 deltaPosizioneScreen;
    [NonSerialized]
    public Vector3 deltaPosizioneWorld;
    [NonSerialized]
    public float distanzaTocchiInizialeScreen;
    [NonSerialized]
    public float distanzaTocchiScreen;
    [NonSerialized]
    public float deltaDistanzaTocchiScreen;
    [NonSerialized]
    public float distanzaTocchiInizialeWorld;
    [NonSerialized]
    public float distanzaTocchiWorld;
    [NonSerialized]
    public float deltaDistanzaTocchiWorld;
    [NonSerialized]
    public float rotazioneIniziale;
    [NonSerialized]
    public float rotazione;
    [NonSerialized]
    public float deltaRotazione;
    [NonSerialized]
    public bool hasPinched;
    [NonSerialized]
    public bool hasPanned;
    [NonSerialized]
    public bool hasRotated;
    /// <summary>
    /// manager must not be null, since its gameObject is read here; Start runs inside the
    /// constructor, so onGestureBegin fires before the caller even holds the new object.
    /// </summary>
    public Gesture(Touchable manager, Tocco tocco_1, Tocco tocco_2) {
        this.manager = manager;
        this.tocco_1 = tocco_1;
        this.tocco_2 = tocco_2;
        this.gameObject = manager.gameObject;
        Start();
    }
    public Touchable GetTouchable() {
        return manager;
    }
    /// <summary>
    /// Takes the starting centre, distance and angle of the two touches.
    /// </summary>
    private void Start() {
        tempoInizioGesture = Time.time;
        tempoGesture = 0f;
        Misura();
        posizioneMediaInizialeScreen = posizioneMediaScreen;
        posizioneMediaInizialeWorld = posizioneMediaWorld;
        distanzaTocchiInizialeScreen = distanzaTocchiScreen;
        distanzaTocchiInizialeWorld = distanzaTocchiWorld;
        rotazioneIniziale = rotazione;
        // Deltas begin at zero, so a listener on the begin event sees no motion.
        deltaPosizioneScreen = deltaPosizioneWorld = Vector3.zero;
        deltaDistanzaTocchiScreen = deltaDistanzaTocchiWorld = deltaRotazione = 0f;
        OnGestureBegin();
    }
    private void Misura() {
        // The Vector2 sum is cast to Vector3, so the screen midpoint always has z of 0.
        posizioneMediaScreen = (Vector3)(tocco_1.posizioneSchermo + tocco_2.posizioneSchermo) / 2f;
        posizioneMediaWorld = (tocco_1.posizioneWorld + tocco_2.posizioneWorld) / 2f;
        distanzaTocchiScreen = (tocco_1.posizioneSchermo - tocco_2.posizioneSchermo).magnitude;
        distanzaTocchiWorld = (tocco_1.posizioneWorld - tocco_2.posizioneWorld).magnitude;
        // The angle runs from touch 1 to touch 2 in degrees, in the range -180 to 180: touch 2
        // straight above touch 1 gives (0,1), so 90.
        Vector2 verso = tocco_2.posizioneSchermo - tocco_1.posizioneSchermo;
        rotazione = Mathf.Atan2(verso.y, verso.x) * Mathf.Rad2Deg;
    }
    /// <summary>
    /// Once a frame: the changes since the last frame, and a pinch, pan or rotation begins when the
    /// change from the start passes the Touchable's threshold.
    /// </summary>
    public void Update() {
        // The last frame's values are copied first because Misura overwrites them.
        Vector3 mediaScreen = posizioneMediaScreen, mediaWorld = posizioneMediaWorld;
        float distanzaScreen = distanzaTocchiScreen, distanzaWorld = distanzaTocchiWorld, angolo = rotazione;
        Misura();
        tempoGesture = Time.time - tempoInizioGesture;
        deltaPosizioneScreen = posizioneMediaScreen - mediaScreen;
        deltaPosizioneWorld = posizioneMediaWorld - mediaWorld;
        deltaDistanzaTocchiScreen = distanzaTocchiScreen - distanzaScreen;
        deltaDistanzaTocchiWorld = distanzaTocchiWorld - distanzaWorld;
        // DeltaAngle wraps across ±180: from 170 to -170 gives 20, not -340.
        deltaRotazione = Mathf.DeltaAngle(angolo, rotazione);

        // The threshold is checked against the start, not the last frame, and as an absolute value
        // so spreading or closing both count: start 200, now 165, sogliaPinch 30 gives 35, so the
        // pinch begins. On that frame only Begin fires; after it, Changed fires only on frames
        // with a nonzero delta, and the flag is never cleared.
        if (!hasPinched && Mathf.Abs(distanzaTocchiScreen - distanzaTocchiInizialeScreen) >= manager.sogliaPinch) { hasPinched = true; OnPinchBegin(); }
        else if (hasPinched && deltaDistanzaTocchiScreen != 0f) OnPinchChanged();
        // Pan checks how far the midpoint has moved from where it started, in any direction.
        if (!hasPanned && (posizioneMediaScreen - posizioneMediaInizialeScreen).magnitude >= manager.sogliaPan) { hasPanned = true; OnPanBegin(); }
        else if (hasPanned && deltaPosizioneScreen != Vector3.zero) OnPanChanged();
        // The wrapped difference lets a turn across ±180 still count toward the threshold.
        if (!hasRotated && Mathf.Abs(Mathf.DeltaAngle(rotazioneIniziale, rotazione)) >= manager.sogliaRotazione) { hasRotated = true; OnRotateBegin(); }
        else if (hasRotated && deltaRotazione != 0f) OnRotateChanged();
        // Keep fires every frame, whether or not anything moved.
        OnGestureKeep();
    }
    /// <summary>
    /// The gesture ends normally (a finger was lifted).
    /// </summary>
    public void Distruggi() {
        // Neither ending resets the flags or the measurements, so listeners can still read the
        // final state.
        tempoFineGesture = Time.time;
        OnGestureEnd();
    }
    /// <summary>
    /// The gesture is cut off (the object was switched off).
    /// </summary>
    public void Cancella() {
        tempoFineGesture = Time.time;
        OnGestureCancel();
    }
    private void OnGestureBegin() { manager.eventiGesture.onGestureBegin.Invoke(this); }
    private void OnPinchBegin() { manager.eventiGesture.onPinchBegin.Invoke(this); }
    private void OnPinchChanged() { manager.eventiGesture.onPinchChanged.Invoke(this); }
    private void OnPanBegin() { manager.eventiGesture.onPanBegin.Invoke(this); }
    private void OnPanChanged() { manager.eventiGesture.onPanChanged.Invoke(this); }
    private void OnRotateBegin() { manager.eventiGesture.onRotateBegin.Invoke(this); }
    private void OnRotateChanged() { manager.eventiGesture.onRotateChanged.Invoke(this); }
    private void OnGestureKeep() { manager.eventiGesture.onGestureKeep.Invoke(this); }
    private void OnGestureEnd() { manager.eventiGesture.onGestureEnd.Invoke(this); }
    private void OnGestureCancel() { manager.eventiGesture.onGestureCancel.Invoke(this); }
}
