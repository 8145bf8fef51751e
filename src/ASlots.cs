using UnityEngine;

/// <summary>
/// Registry of the ability-tree slots (its children) and the currently selected one.
/// </summary>
public class ASlots : MonoBehaviour
{
    public static ASlots instance;
    public AbilitieTreeSlot aSlot;
    AbilitieTreeSlot[] slots;

    void Awake()
    {
        instance = this;
        slots = GetComponentsInChildren<AbilitieTreeSlot>(true);
    }

    public static AbilitieTreeSlot GetASlot(AbilityType type)
    {
        foreach (AbilitieTreeSlot slot in instance.slots)
        {
            if (slot.craftDLevels.abilityType == type)
            {
                return slot;
            }
        }
        return null;
    }

    // Matched by ability type, so every CraftD of one ability leads to the same slot.
    public static AbilitieTreeSlot GetASlot(CraftD craftD)
    {
        return GetASlot(craftD.abilityType);
    }

    public static void CheckAllAvailability()
    {
        foreach (AbilitieTreeSlot slot in instance.slots)
        {
            slot.lockedView.SetActive(!slot.IsAvailable);
        }
    }

    public void PickSlot(CraftD craftD)
    {
        GetASlot(craftD).Click();
    }
}
