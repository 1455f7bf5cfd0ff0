using UnityEngine;
using System;
using Object = UnityEngine.Object;
/// <summary>
/// Marked Serializable, yet every field below is NonSerialized, so a serialized Gesture carries no
/// state: after deserializing, references are null, floats and vectors zero, flags false. A new
/// field added without NonSerialized would be the only one persisted.
/// </summary>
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
    /// <summary>
    /// These flags start false and, being NonSerialized, return to false whenever an instance is
    /// rebuilt from serialized data.
    /// </summary>
    [NonSerialized]
    public bool hasPinched;
    [NonSerialized]
    public bool hasPanned;
    [NonSerialized]
    public bool hasRotated;
    public Touchable GetTouchable() {
        return null;
    }
    private void Start() { }
    public void Update() { }
    public void Distruggi() { }
    public void Cancella() { }
    private void OnGestureBegin() { }
    private void OnPinchBegin() { }
    private void OnPinchChanged() { }
    private void OnPanBegin() { }
    private void OnPanChanged() { }
    private void OnRotateBegin() { }
    private void OnRotateChanged() { }
    private void OnGestureKeep() { }
    private void OnGestureEnd() { }
    private void OnGestureCancel() { }
}
