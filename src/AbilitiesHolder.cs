using UnityEngine;

/// <summary>
/// Ability values at the saved level, read from the CraftD of each ability's tree slot.
/// </summary>
public class AbilitiesHolder : MonoBehaviour
{
    public static AbilitiesHolder Instance;

    void Awake()
    {
        Instance = this;
    }

    public int GetValue(AbilityType type)
    {
        return GetValue(type, ASlots.GetASlot(type).aData.level);
    }

    public int GetValue(AbilityType type, int level)
    {
        return ReturnCrafDByAbType(type).values[level];
    }

    public CraftD ReturnCrafDByAbType(AbilityType type)
    {
        AbilitieTreeSlot slot = ASlots.GetASlot(type);
        return slot == null ? null : slot.craftDLevels;
    }
}
