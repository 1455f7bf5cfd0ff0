using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Settaggi globali salvati su file: la velocità scelta per le mani.
/// </summary>
[Serializable]
public class GestoreSettaggi
{
    /// <summary>
    /// Velocità delle mani: una sola è vera.
    /// </summary>
    [Serializable]
    public class ImpostazioniVelocitaMano
    {
        public bool verySlow, slow, normal = true, fast, veryfast;
    }

    public static GestoreSettaggi instance = new GestoreSettaggi();

    public ImpostazioniVelocitaMano impostazioniMano = new ImpostazioniVelocitaMano();

    public void SalvaDatiOnFile()
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "Settaggi.json"), JsonUtility.ToJson(this));
    }
}
