/// <summary>
/// Enum che rappresenta lo stato di animazione delle mani.
/// </summary>
public enum StatoAnimazione
{
    /// <summary>
    /// This is a separate type from StatoGiocatore: IsSalendo is 0 here, while Salendo is 1 there.
    /// </summary>
    IsSalendo, IsSaltando, IsShimmy, IsMorendoCaduta, IsScendendo, IsMorendoEsploso, IsRinascendo,
    MuoviMano, Aspetto, Tappo, SpaccioTappo, MuoriRotolando
}
