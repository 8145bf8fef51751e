using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the tools price of the items still missing in the craft panel's slots; its button buys them,
/// levelling up the selected ability.
/// </summary>
public class BuyAbilityButtonController : MonoBehaviour
{
    static List<BuyAbilityButtonController> controllers = new List<BuyAbilityButtonController>();
    public TextMeshProUGUI priceText;
    public int toolsPerItem = 10;
    public int price;

    void Awake()
    {
        controllers.Add(this);
    }

    public static void InitPrices()
    {
        int missing = 0;
        foreach (SlotMBCraft slot in CraftPanel.instance.slots)
        {
            missing += Mathf.Clamp(slot.countForCraft - slot.item.count, 0, slot.countForCraft);
        }
        foreach (BuyAbilityButtonController controller in controllers)
        {
            if (controller != null)
            {
                controller.price = missing * controller.toolsPerItem;
                controller.priceText.text = controller.price.ToString();
            }
        }
    }

    public void Buy()
    {
        if (FindObjectOfType<ToolsCounter>().EnoughMoneyForBuying(price))
        {
            ASlots.instance.aSlot.LevelUp(true);
        }
    }
}
