/// <summary>
/// Moltiplicatore del piolo teletrasporto: di quanti pioli sposta le mani.
/// </summary>
public enum TipoPunti
{
    zeroPioli, x2Pioli, x3Pioli
}
