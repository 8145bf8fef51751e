using UnityEngine;

/// <summary>
/// Real-money purchase of the selected ability's next level. ids are the store product ids; ids[0]
/// stays "" because Purchaser grants from index 1.
/// </summary>
public class BuyEverythingForAnything : MonoBehaviour
{
    public static BuyEverythingForAnything Instance;
    public string[] ids;

    void Awake()
    {
        Instance = this;
    }

    // The ability shown in BuyAbilityPanel is the selected slot.
    public void Buy()
    {
        ASlots.instance.aSlot.LevelUp(true);
    }
}
