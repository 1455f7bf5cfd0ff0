/// <summary>
/// Horizontal line, optionally captioned by testo, that can be combined with the other inspector attributes
/// of the same field. altezza is the line's thickness and margin the space around it.
/// </summary>
public class LineHorizontalStackableAttribute : LineHorizontal
{
    public string testo;
    public float altezza;
    public float margin;
    public EColor colore;

    public LineHorizontalStackableAttribute(string testo = null)
    {
        this.testo = testo;
    }

    public LineHorizontalStackableAttribute(float altezza, float margin, EColor colore)
    {
        this.altezza = altezza;
        this.margin = margin;
        this.colore = colore;
    }
}
