using UnityEngine;

/// <summary>
/// The game's definitions that the editor reads when setting up components.
/// </summary>
public class GameDefinitions : Singleton<GameDefinitions>
{
    /// <summary>
    /// The language a new SimulaLinguaggio starts with.
    /// </summary>
    public SystemLanguage linguaPredefinita = SystemLanguage.Italian;
}
