using UnityEngine;

public class BottoneLeaderboard : MonoBehaviour
{
    /// <summary>
    /// Which leaderboard this button shows.
    /// </summary>
    public string idLeaderboard;

    /// <summary>
    /// Opens the game service's view of this leaderboard (wired to the button's tap).
    /// </summary>
    public void Apri()
    {
        EasyMobile.GameServices.ShowLeaderboardUI(this.idLeaderboard);
    }
}
