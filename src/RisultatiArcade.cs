using System;

/// <summary>
/// Input per il popup di fine Arcade Mode.
/// </summary>
[Serializable]
public class RisultatiArcade
{
    /// <summary>
    /// When unset, risultato reads NewRecord, because it is the enum's first member.
    /// </summary>
    public RisultatoArcade risultato;
    public int metriPercorsi;
    public int recordAttuale;
}
