using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hourglass that holds the species the player owns; a new species takes its place one frame
/// after it is handed in.
/// </summary>
public class Clessidra : MonoBehaviour
{
    public List<object> specie = new List<object>();

    public IEnumerator nuovaSpecie(EVAS tipo, object nuova)
    {
        yield return null;
        specie.Add(nuova);
    }
}
