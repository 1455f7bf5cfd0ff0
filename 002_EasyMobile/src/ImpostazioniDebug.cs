using System;

/// <summary>
/// Inspector switches for development builds.
/// </summary>
[Serializable]
public class ImpostazioniDebug
{
	public bool developmentMode;

	public TipoMenu elementoInizialeCaroselloMain;

	public bool attivaMainMenu;
}
