/*
 * Serializable record pairing a hand type and skin with boolean flags.
 */
using System;

[Serializable]
public class ManoSbloccata
{
    public bool sinistra;
    public bool destra;
    public TipoMano tipo;
    public Skin skin;
    public bool sbloccata;
}
