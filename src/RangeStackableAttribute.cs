using UnityEngine;

/// <summary>
/// Slider between lower and upper that, unlike Range, can be combined with the other inspector attributes
/// of the same field. testo is an optional caption, unit a suffix shown after the value, extra1 and extra2
/// two further numbers a few callers pass, kept as given.
/// </summary>
public class RangeStackableAttribute : PropertyAttribute
{
    public string testo;
    public float lower;
    public float upper;
    public float extra1;
    public float extra2;
    public string unit;

    public RangeStackableAttribute(float lower = 0f, float upper = 1f, float extra1 = 0f, float extra2 = 0f)
    {
        this.lower = lower;
        this.upper = upper;
        this.extra1 = extra1;
        this.extra2 = extra2;
    }

    public RangeStackableAttribute(string testo, float lower = 0f, float upper = 1f)
    {
        this.testo = testo;
        this.lower = lower;
        this.upper = upper;
    }
}
