using System;
using UnityEngine;

/// <summary>
/// One ability: texts (language keys), its value per level and the items each level-up needs.
/// </summary>
[CreateAssetMenu(fileName = "CraftD", menuName = "CraftD")]
public class CraftD : ScriptableObject
{
    public AbilityType abilityType;
    public string header;
    public string body;
    public string unit;
    public int outputValue;
    public int maximumLevels;
    public Sprite sprite;
    public Requirement[] requirements;
    // Value per level; values[0] == outputValue.
    public int[] values;

    [Serializable]
    public class Requirement
    {
        public DropD dropD;
        public int count;
        public int countPerLevel;

        // Amount needed to go from level to level + 1.
        public int Count(int level)
        {
            return count + countPerLevel * level;
        }
    }
}
