using System;

/// <summary>
/// Input per il popup di fine Race Mode.
/// </summary>
[Serializable]
public class RisultatiRace
{
    /// <summary>
    /// These are plain ints, and any field left unset reads as 0.
    /// </summary>
    public int tempoOttenuto;
    public bool isRecord;
    public int giorno;
    public int recordAttuale;
}
