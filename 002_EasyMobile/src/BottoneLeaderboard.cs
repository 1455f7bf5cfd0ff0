using UnityEngine;

public class BottoneLeaderboard : MonoBehaviour
{
    /// <summary>
    /// Which leaderboard this button shows.
    /// </summary>
    public string idLeaderboard;
}
