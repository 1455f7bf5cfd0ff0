using UnityEngine;

/// <summary>
/// Caption drawn above the field that, unlike Header, can be combined with the other inspector attributes
/// of the same field. r, g, b give its colour (0-255, all 0 for the default), color picks a preset
/// and add is extra space around it.
/// </summary>
public class HeaderStackableAttribute : PropertyAttribute
{
    public string testo;
    public int r, g, b;
    public int add;
    public int color;

    public HeaderStackableAttribute(string testo = null, int r = 0, int g = 0, int b = 0, int add = 0)
    {
        this.testo = testo;
        this.r = r;
        this.g = g;
        this.b = b;
        this.add = add;
    }
}
