using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the gold price of the items still missing in the craft panel's slots.
/// </summary>
public class BuyAbilityButtonController : MonoBehaviour
{
    static List<BuyAbilityButtonController> controllers = new List<BuyAbilityButtonController>();
    public TextMeshProUGUI priceText;
    public int goldPerItem = 10;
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
                controller.price = missing * controller.goldPerItem;
                controller.priceText.text = controller.price.ToString();
            }
        }
    }
}
