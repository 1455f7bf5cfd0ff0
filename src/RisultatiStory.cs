using System;

/// <summary>
/// Input per il popup di fine livello di Story Mode.
/// </summary>
[Serializable]
public class RisultatiStory
{
    /// <summary>
    /// These are two star counts: the stars from this finish and the level's stars before it.
    /// </summary>
    public int stelleOttenute;
    public int stelleCheAvevaPrimaDiFinireIlLivello;
}
