// The inspector scripts write the upper-case colours below bare, as in [Colorato(CYAN)]; this import makes
// them visible in every file.
global using static ColoratoAttribute;

using UnityEngine;

/// <summary>
/// Tints the field in the inspector: text colour and style, or the background (fondo).
/// </summary>
public class ColoratoAttribute : PropertyAttribute
{
    public const Colori CYAN = Colori.Ciano;
    public const Colori WHITE = Colori.Bianco;
    public const Colori GREEN = Colori.Verde;
    public const Colori PURPLE = Colori.Purple;
    public const Colori DARK_ORANGE = Colori.ArancioneScuro;
    public const Colori RosaPastello = Colori.RosaPastello;

    public Colori colore;
    public FontStyle stile;
    public ColoreSfondo fondo;

    public ColoratoAttribute()
    {
    }

    public ColoratoAttribute(Colori colore)
    {
        this.colore = colore;
    }

    public ColoratoAttribute(FontStyle stile, Colori colore)
    {
        this.stile = stile;
        this.colore = colore;
    }
}
