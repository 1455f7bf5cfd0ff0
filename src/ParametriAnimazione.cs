using System;
using UnityEngine;

[Serializable]
public class ParametriAnimazione
{
    /// <summary>
    /// The track runs only when enabled.
    /// </summary>
    public bool abilita = true;
    public float delay, durata;
    public AnimationCurve curva;

    /// <summary>
    /// Total time from start to end of the animation, e.g. delay 0.5 + durata 1.5 = 2.
    /// </summary>
    public float DurataComplessiva()
    {
        return this.delay + this.durata;
    }
}
