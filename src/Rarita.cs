/// <summary>
/// Enumeratore che rappresenta le rarità di skin disponibili.
/// </summary>
public enum Rarita
{
    /// <summary>
    /// Values follow order, Common 0 to Legendary 3, so only append new rarities.
    /// </summary>
    Common, Rare, Epic, Legendary
}
