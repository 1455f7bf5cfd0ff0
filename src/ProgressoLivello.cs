using System;
using UnityEngine;

/// <summary>
/// Informazioni salvate sul progresso di ogni livello di Story Mode.
/// </summary>
[Serializable]
public class ProgressoLivello
{
    public int numeroLivello;
    /// <summary>
    /// Range(0, 3) limits only inspector input, and code can still assign any int.
    /// </summary>
    [Range(0, 3)] public int stelline = 0;
    public int numeroMorti = 0;
    public bool isDone;
    public bool tolteTutteLeStelle;

}
