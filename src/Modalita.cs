/// <summary>
/// Enumeratore che rappresenta le modalità di gioco disponibili.
/// </summary>
public enum Modalita
{
    /// <summary>
    /// Values follow order (Story 0, Arcade 1, Race 2), so append new modes at the end.
    /// </summary>
    Story, Arcade, Race, TutorialStory, TutorialArcade, Intro, NoMode
}
