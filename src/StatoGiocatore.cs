/// <summary>
/// Enumeratore che rappresenta lo stato del giocatore.
/// </summary>
public enum StatoGiocatore
{
    /// <summary>
    /// Idle is 0, so it is the default for any unset field of this type.
    /// </summary>
    Idle, Salendo, Saltando, Scendendo, Shimmy, Cadendo, Morendo, Appenditi, VolandoRazzo, Teletrasportando, Elettrizzato
}
