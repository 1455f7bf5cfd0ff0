/// <summary>
/// The species that the shop sells.
/// </summary>
public enum EVAS
{
    Singorum, Raxador, Tarmaker, Motendon
}
