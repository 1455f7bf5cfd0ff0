/// <summary>
/// Enumeratore che rappresenta i tipi di Shop disponibili in gioco.
/// </summary>
public enum TipoDiamondPack
{
    /// <summary>
    /// Tiny is 0 and the default, and QuantitaDiamondPack pairs each tier with an amount.
    /// </summary>
    Tiny, Medium, Large, Huge
}
