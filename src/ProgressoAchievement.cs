using System;

/// <summary>
/// Flag che indica il completamento di un'achievement.
/// </summary>
[Serializable]
public class ProgressoAchievement
{
    public string idAchievement;
    /// <summary>
    /// completato starts false, so a new entry counts as not yet done.
    /// </summary>
    public bool completato;
}
