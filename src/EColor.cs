/// <summary>
/// Colours an inspector line can be drawn in.
/// </summary>
public enum EColor
{
    Clear,
    White,
    Black,
    Gray,
    Red,
    Orange,
    Yellow,
    Green,
    Blue
}
