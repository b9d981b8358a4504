// Stands in for the online leaderboard, a sign-in service that is not rebuilt: it keeps the scores
// posted to it in memory, for as long as the program runs, and answers a score's rank among them.
using System.Collections.Generic;
using System.Linq;

namespace OnlineServices
{
    public static class LeaderboardService
    {
        static readonly List<long> Scores = new List<long>();

        /// <summary>Records the score and answers its rank: one more than the number of higher scores.</summary>
        public static int PostScore(long score)
        {
            Scores.Add(score);
            return 1 + Scores.Count(s => s > score);
        }
    }
}
