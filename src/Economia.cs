/// <summary>
/// Prices of the shop, in diamonds.
/// </summary>
public static class Economia
{
	/// <summary>
	/// Diamonds spent on one spin of the wheel of hands.
	/// </summary>
	public const int PREZZO_NUOVA_MANO = 100;
}
