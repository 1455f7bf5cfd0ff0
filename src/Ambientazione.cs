/// <summary>
/// Ten game settings; AssetAmbientazione stores one as its setting.
/// </summary>
public enum Ambientazione
{
	Cielo,
	Spooky,
	Pirati,
	Ghiaccio,
	Sottacqua,
	Matrix,
	Fantasy,
	Egitto,
	Cina,
	Spazio
}
