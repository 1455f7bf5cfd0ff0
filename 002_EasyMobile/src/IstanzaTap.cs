using UnityEngine;
using System;
using Object = UnityEngine.Object;
/// <summary>
/// No field is serialized, so a rebuilt tap has a null manager and zero position and lifetime.
/// </summary>
[Serializable]
public class IstanzaTap {
    [NonSerialized]
    private Touchable scriptManager;
    [NonSerialized]
    public Vector2 posizioneScreen;
    [NonSerialized]
    private float tempoVita;
}
