/// <summary>
/// Enumeratore che rappresenta il senso di rotazione.
/// </summary>
public enum SensoRotazione
{
    /// <summary>
    /// Orario is 0, so it is the default of any unset field.
    /// </summary>
    Orario, Antiorario
}
