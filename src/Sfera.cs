using System;
using UnityEngine;

/// <summary>
/// Rappresenta una sfera geometrica nello spazio.
/// La metto come struttura per i richiami di funzioni per evitare troppi parametri.
/// </summary>
[Serializable]
public class Sfera
{
    /// <summary>
    /// This is a class, so callers share one instance and see each other's edits.
    /// </summary>
    public Vector3 origineSfera;
    public float raggioSfera;
}
