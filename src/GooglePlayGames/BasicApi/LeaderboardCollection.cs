namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard collection to use.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Starts at 1, so a zero value matches no member.
        /// </summary>
        Public = 1,
        Social
    };
}
