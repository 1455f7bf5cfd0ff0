using UnityEngine;

/// <summary>
/// A round button that has no fields of its own.
/// </summary>
public class BottoneAchievement : MonoBehaviour
{
    /// <summary>
    /// Opens the game service's achievements view (wired to the button's tap).
    /// </summary>
    public void Apri()
    {
        EasyMobile.GameServices.ShowAchievementsUI();
    }
}
