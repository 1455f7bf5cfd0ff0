/// <summary>
/// Enumeratore che rappresenta i tipi di Orologio che possono comparire sullo schermo, quando
/// il player prende un'arma o oggetto.
/// </summary>
public enum TipoOrologio
{
    /// <summary>
    /// Cronometro is 0, so unset fields fall back to it.
    /// </summary>
    Cronometro, Esplosivo, Lanciarazzi
}
