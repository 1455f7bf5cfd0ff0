using UnityEngine;

/// <summary>
/// Vertical gap of altezza pixels that, unlike Space, can be combined with the other inspector attributes
/// of the same field.
/// </summary>
public class SpaceStackableAttribute : PropertyAttribute
{
    public float altezza;

    public SpaceStackableAttribute(float altezza = 8f)
    {
        this.altezza = altezza;
    }
}
