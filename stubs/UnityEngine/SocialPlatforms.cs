// Stand-in for Unity's social platform types (UnityEngine.SocialPlatforms, GameCenter module): a score as a
// game service reports it. A plain data holder; the EasyMobile GameServices stand-in fills in the rank.
namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        /// <summary>The place on the leaderboard; only scores that come from the game service have one (else 0).</summary>
        int rank { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class Score : IScore
    {
        internal int posizione;

        public Score(string leaderboardID, long value) { this.leaderboardID = leaderboardID; this.value = value; }

        public string leaderboardID { get; set; }
        public long value { get; set; }
        public int rank { get { return posizione; } }

        public override string ToString() { return "Rank: '" + posizione + "' Value: '" + value + "' Category: '" + leaderboardID + "'"; }
    }
}
