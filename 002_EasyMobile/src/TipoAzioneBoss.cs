/// <summary>
/// Enum che rappresenta un'azione di un boss nel gioco. Può prendere decisioni a caso nel 
/// range di questo enum.
/// </summary>
public enum TipoAzioneBoss
{
    /// <summary>
    /// Values run 0 to 2, and a new member widens any pick over the whole range.
    /// </summary>
    Spara, Tappa, Aspetta
}
