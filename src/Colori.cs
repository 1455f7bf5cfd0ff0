/// <summary>
/// Text colours for Colorato. Nessuno keeps the inspector's own colour.
/// </summary>
public enum Colori
{
    Nessuno,
    Bianco,
    Ciano,
    Azzurro,
    Verde,
    VerdeScuro,
    VerdeOrrendo,
    Rosso,
    RosaPastello,
    Purple,
    Indigo,
    Giallo,
    Arancione,
    ArancioneScuro,
    Marrone,
    MattBrownScuro,
    Orrendo,
    Grigio
}
