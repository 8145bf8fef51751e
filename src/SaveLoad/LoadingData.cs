using System;
using System.Collections.Generic;

namespace SaveLoad
{
    /// <summary>
    /// Save data staged in memory; defaults stand until a save is loaded. Writing it out happens elsewhere.
    /// </summary>
    public static class LoadingData
    {
        public static LevelData levelData = new LevelData();
        // 1 sub01 tested, 2/3 social pages claimed, 4 sub01 active, 5 no ads.
        public static List<bool> rewards = new List<bool>(new bool[6]);
        // Index is SkinType.
        public static List<bool> skins = new List<bool>(new bool[4]);
        public static List<SlotData> slotData = new List<SlotData>();
        public static int enters;
        public static int chosenSkin;
    }

    [Serializable]
    public class LevelData
    {
        /// <summary>
        /// Ball kills left before the farms open.
        /// </summary>
        public int tasterWave = 50;
        public bool isShooting;
        public int repairingHp;
        public int rage;
        public int tools;
        public int gold;
        /// <summary>
        /// Minutes.
        /// </summary>
        public double lastTimeSession;
        /// <summary>
        /// Milliseconds; 0 means unset.
        /// </summary>
        public ulong lastTimeReward;
    }
}
