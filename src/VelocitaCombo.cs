/// <summary>
/// Enum che rappresenta la velocità di design delle combo per il giocatore.
/// </summary>
public enum VelocitaCombo
{
    /// <summary>
    /// Normale is 0 but is not the slowest, so the order does not follow speed.
    /// </summary>
    Normale, Lenta, Veloce, Ultra
}
