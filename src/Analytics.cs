using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Raccoglie gli eventi di una categoria e li scrive nel log quando viene terminata.
/// </summary>
public class Analytics
{
    private string categoria;
    private List<string> eventi = new List<string>();

    public Analytics(string categoria)
    {
        this.categoria = categoria;
    }

    public void PostaEventoTestoBase(string evento)
    {
        eventi.Add(evento);
    }

    public void PostaEventoValore(CrittografiaValoreType tipo, float valore)
    {
        eventi.Add(tipo + "=" + valore);
    }

    public void PostaEventoValore(CrittografiaValoreType tipo, decimal valore)
    {
        eventi.Add(tipo + "=" + valore);
    }

    /// <summary>
    /// Con invia a false gli eventi raccolti vengono scartati.
    /// </summary>
    public void TerminaManualmente(bool invia)
    {
        if (invia)
            Debug.Log("Analytics " + categoria + ": " + string.Join(", ", eventi));
        eventi.Clear();
    }
}
