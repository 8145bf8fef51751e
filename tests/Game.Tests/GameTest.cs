using System.Collections.Generic;
using System.Reflection;
using SaveLoad;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The engine and the game keep global state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine and fresh save data, as a new launch of the game would.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        StubStore.Reset();
        LoadingData.levelData = new LevelData();
        LoadingData.rewards = new List<bool>(new bool[6]);
        LoadingData.skins = new List<bool>(new bool[4]);
        LoadingData.slotData = new List<SlotData>();
        LoadingData.enters = 0;
        LoadingData.chosenSkin = 0;
        BlockMB.blocks.Clear();
        Ball.balls.Clear();
        ThingMB.things.Clear();
        LevelManager.WaveLevel = 1;
        LevelManager.WaveLevelsPassed = 0;
        LevelManager.LevelStage = LevelStage.start;
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>The demo scene, awake and started.</summary>
    protected static DemoScene Scene()
    {
        DemoScene scene = DemoScene.Build();
        Host.RunFrames(1);
        return scene;
    }
}
