using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that fills the selected item's stack; usable only while an item is selected.
/// </summary>
public class AddResourcesButton : MonoBehaviour
{
    public static AddResourcesButton Instance;
    Button button;
    ItemMB item;

    void Awake()
    {
        Instance = this;
        button = GetComponent<Button>();
        button.onClick.AddListener(AddResources);
        SetItem(null);
    }

    public void SetItem(ItemMB item)
    {
        this.item = item;
        button.interactable = item != null && item.dropD != null;
    }

    void AddResources()
    {
        item.count = item.dropD.MaxStack;
        item.UpdateItemVisual();
        item.slot.UpdateItemAndSlot();
    }
}
