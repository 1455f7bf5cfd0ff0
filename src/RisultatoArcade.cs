/// <summary>
/// Enumeratore che rappresenta i possibili risultati alla fine di Arcade Mode.
/// </summary>
public enum RisultatoArcade
{
    /// <summary>
    /// NewRecord is 0, so it is the default of any unset field.
    /// </summary>
    NewRecord, Almost, Normal
}
