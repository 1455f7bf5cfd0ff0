/// <summary>
/// Enumeratore per il tipo di azione che si può fare, in caso si volesse fare logiche diverse
/// per alcune azioni, in modo che il codice sia già pronto.
/// </summary>
public enum TipoAzione
{
    /// <summary>
    /// The names resemble StatoGiocatore, but the values differ: Shimmy is 6 here and 4 there.
    /// </summary>
    Sali, Scendi, Salta, SaltaSecondario, Appenditi, AppenditiSecondario, Shimmy, VolandoRazzo, Morendo,
    Teletrasporto
}
