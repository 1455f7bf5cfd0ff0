using System;

/// <summary>
/// Struttura che associa una quantità di diamanti ad un negozio.
/// </summary>
[Serializable]
public class QuantitaDiamondPack
{
    /// <summary>
    /// Pairs one TipoDiamondPack tier, Tiny to Huge, with its diamond amount.
    /// </summary>
    public TipoDiamondPack tipo;
    public int quantita;
}
