/*
 * Holds one string constant that names a high-score leaderboard.
 */
namespace SyriVio
{
    public static class Score
    {
        /// <summary>
        /// As a const, this value is compiled into each assembly that references it.
        /// </summary>
        public const string leaderboard_high_scores = "YOUR_LEADERBOARD_ID";
    }
}
