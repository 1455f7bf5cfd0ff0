using UnityEngine;

/// <summary>
/// Replaces the field's name in the inspector with testo.
/// </summary>
public class LabelAttribute : PropertyAttribute
{
    public readonly string testo;

    public LabelAttribute(string testo)
    {
        this.testo = testo;
    }
}
