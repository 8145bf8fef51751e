/// <summary>
/// Names the stages a level can be in: start, cave spawning and its end, boss spawning, the boss,
/// and the win or lose outcomes.
/// </summary>
public enum LevelStage
{
    caveSpawn,
    caveEnded,
    bossSpawning,
    boss,
    win,
    lose,
    start
}
