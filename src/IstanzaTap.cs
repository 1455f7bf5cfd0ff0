using UnityEngine;
using System;
using Object = UnityEngine.Object;
/// <summary>
/// No field is serialized, so a rebuilt tap has a null manager and zero position and lifetime.
/// A tap stays alive for the double-tap time of its Touchable: a second tap near it before then is a
/// double tap.
/// </summary>
[Serializable]
public class IstanzaTap {
    [NonSerialized]
    private Touchable scriptManager;
    [NonSerialized]
    public Vector2 posizioneScreen;
    [NonSerialized]
    private float tempoVita;

    public IstanzaTap(Touchable scriptManager, Vector2 posizioneScreen) {
        this.scriptManager = scriptManager;
        this.posizioneScreen = posizioneScreen;
        this.tempoVita = Time.time + scriptManager.tempoDoubleTap;
    }

    public bool IsViva() {
        return Time.time <= this.tempoVita;
    }

    public bool IsVicina(Vector2 posizione) {
        return (posizione - this.posizioneScreen).magnitude <= this.scriptManager.sogliaDoubleTap;
    }
}
