/// <summary>
/// Enum che rappresenta le schermate nelle quali il player può navigare all'interno del gioco.
/// N.b. l'ordine degli enumeratori rappresentano l'ordine logico della navigazione: se la parte
/// destra dello schermo mostra le frecce per navigazione, la Shop è l'ultima dell'elenco.
/// </summary>
public enum TipoMenu
{
    /// <summary>
    /// This order drives navigation; Credits is 0 and Main is 13, so place new screens
    /// deliberately.
    /// </summary>
    Credits, Options, BlackMarket, Shop, Collection, Story, Arcade, Race, Leaderboard, Achievement,
    PostStory, PostArcade, PostRace, Main,
    /// <summary>
    /// A menu that stops game time while open, and the loading screen, which takes no transition.
    /// </summary>
    Pausa, Loader,
    /// <summary>
    /// The story selection scene that the start loads.
    /// </summary>
    StorySelection
}
