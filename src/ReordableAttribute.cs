using UnityEngine;

/// <summary>
/// Draws an array or list as a list whose items can be dragged into a new order. The three optional strings
/// name the member shown for each item, the path of the item's caption and the caption's prefix (for example
/// "gameObject", "elemento.gameObject", "Object n°").
/// </summary>
public class ReordableAttribute : PropertyAttribute
{
    public readonly string campo;
    public readonly string percorsoEtichetta;
    public readonly string prefisso;

    public ReordableAttribute()
    {
    }

    public ReordableAttribute(string campo, string percorsoEtichetta, string prefisso)
    {
        this.campo = campo;
        this.percorsoEtichetta = percorsoEtichetta;
        this.prefisso = prefisso;
    }
}
