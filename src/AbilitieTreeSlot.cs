using System;
using UnityEngine;

/// <summary>
/// One ability in the tree. Its level is kept in PlayerPrefs under "ability" + the ability's number.
/// </summary>
public class AbilitieTreeSlot : MonoBehaviour
{
    [Serializable]
    public class AData
    {
        public int idIndex;
        public int level;
    }

    public CraftD craftDLevels;
    // The tree parent: this ability opens once the parent has been levelled up; null = always open.
    public AbilitieTreeSlot requiredSlot;
    public GameObject lockedView;
    AData data;

    public AData aData
    {
        get
        {
            if (data == null)
            {
                int idIndex = (int)craftDLevels.abilityType;
                data = new AData { idIndex = idIndex, level = PlayerPrefs.GetInt("ability" + idIndex, 0) };
            }
            return data;
        }
    }

    public bool IsAvailable
    {
        get { return requiredSlot == null || requiredSlot.aData.level > 0; }
    }

    public void Click()
    {
        ASlots.instance.aSlot = this;
        CraftPanel.instance.selector.position = transform.position;
        CraftPanel.instance.selector.gameObject.SetActive(true);
        CraftPanel.instance.MakeSlots(craftDLevels, aData.level, false);
    }

    public void LevelUp(bool isLevelingUp)
    {
        if (aData.level >= craftDLevels.maximumLevels - 1)
        {
            return;
        }
        aData.level++;
        PlayerPrefs.SetInt("ability" + aData.idIndex, aData.level);

        // The craft panel builds its slots from the selected ability, so only that one is rebuilt.
        if (ASlots.instance.aSlot == this)
        {
            CraftPanel.instance.MakeSlots(craftDLevels, aData.level, isLevelingUp);
        }
    }

    // Save id of a craft slot; 1000 and up keeps clear of backpack and smelter ids.
    public static int IDFormulaForSlots(int idIndex, int reqIndex)
    {
        return 1000 + idIndex * 10 + reqIndex;
    }
}
