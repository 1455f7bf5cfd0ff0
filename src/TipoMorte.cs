/// <summary>
/// Enumeratore che rappresenta il tipo di morte del player.
/// </summary>
public enum TipoMorte
{
    /// <summary>
    /// Caduta is 0, so it is the default death type for unset fields.
    /// </summary>
    Caduta, Esploso, Buca, BruciaNormale, BruciaIncandescente
}
