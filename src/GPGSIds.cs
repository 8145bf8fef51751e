/// <summary>
/// Holds two leaderboard ID strings as compile-time constants so they can be referenced by name.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_cave_raider = "LEADERBOARD_CAVE_RAIDER_ID";
    public const string leaderboard_best_miner = "LEADERBOARD_BEST_MINER_ID";
}
