/// <summary>
/// Level progress: the wave (which is also the block hp), the cave's wave range and the stage.
/// </summary>
public static class LevelManager
{
    public static int WaveLevel { get; set; } = 1;
    public static int StartWave { get; set; }
    public static int FinalWave { get; set; }
    public static int WaveLevelsPassed { get; set; }
    public static int Cave { get; set; }
    public static int CaveMax { get; set; }
    public static LevelStage LevelStage { get; set; } = LevelStage.start;

    /// <summary>
    /// Called after each block the player destroys: once the cave has ended (or its boss is out)
    /// and no block is left, the level is won.
    /// </summary>
    public static void LevelCompleteCheck()
    {
        if (BlockMB.NoBlocksLeft && (LevelStage == LevelStage.caveEnded || LevelStage == LevelStage.boss))
        {
            LevelStage = LevelStage.win;
            EventManager.OnWinOrLose.Invoke();
        }
    }
}
