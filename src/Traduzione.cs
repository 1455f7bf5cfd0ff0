/*
 * Serializable pairing of a system language with text and an integer resize.
 */
using System;
using UnityEngine;

[Serializable]
public class Traduzione
{
    public SystemLanguage lingua;
    [TextArea(15, 20)]
    public string testo;
    public int resize;
}
