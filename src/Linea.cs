/*
 * A segment between two points; lunghezza is recomputed from them on every read.
 */
using System;
using UnityEngine;

[Serializable]
public struct Linea
{
    public Vector3 puntoA, puntoB;
    public float lunghezza { get { return (puntoB - puntoA).magnitude; } }

    public Linea(Vector3 puntoA, Vector3 puntoB)
    {
        this.puntoA = puntoA;
        this.puntoB = puntoB;
    }
}
