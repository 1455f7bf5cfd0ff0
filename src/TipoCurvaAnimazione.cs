/// <summary>
/// Enum che rappresenta il tipo di curva per un'animazione di un oggetto. Ho aggiunto tutte le 
/// casistiche possibili per poterne creare piu di un tipo.
/// </summary>
public enum TipoCurvaAnimazione
{
    /// <summary>
    /// Lineare is 0, so it is the default curve for unset fields.
    /// </summary>
    Lineare, LineareInversa, Smooth, Esponenziale, Logaritmica, LogaritmicaInversa,
    BackOut, BackIn, Pulse
}
