/// <summary>
/// Enumeratore che rappresenta le mani di cui sono costituiti i due boss di gioco. Lo uso per passare 
/// da un'interfaccia grafica all'altra, per l'animazione di Shimmy, e per qualunque azione che sia 
/// fatta solo da una delle mani del player
/// </summary>
public enum TipoMano
{
    /// <summary>
    /// Sinistra is 0 and Destra is 1, so either value can index a two-slot array.
    /// </summary>
    Sinistra, Destra, NoType
}
