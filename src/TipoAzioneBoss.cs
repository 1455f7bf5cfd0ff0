/// <summary>
/// Enum che rappresenta un'azione di un boss nel gioco. Può prendere decisioni a caso nel 
/// range di questo enum.
/// </summary>
public enum TipoAzioneBoss
{
    /// <summary>
    /// None is a hit or an action that is not chained; Muori is the hand's death.
    /// </summary>
    Spara, Tappa, Aspetta, None, Muori
}
