using UnityEngine;

/// <summary>
/// Achievements menu: its round button opens the game service's achievements view.
/// </summary>
public class MenuAchievement : MenuInterfaccia
{
    public BottoneAchievement bottoneAchievement;
}
