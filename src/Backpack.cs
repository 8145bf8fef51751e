/*
 * Manages a grid inventory of slot objects. Awake builds xSize by ySize slots with blocked
 * overlays behind them, numbers them from 1, and adds any other SlotMB in the scene to the same
 * list. AddItem sends coins to the gold counter. For other items it tops up one unfilled stack of
 * the same item, then fills one empty slot, and reports the amount that did not fit. LoadSlots and
 * PreSaveSlots move slot contents to and from SaveLoad.LoadingData, matching by slot id and
 * resolving items by id through GetItemInDataBase. The static instance and flags give other code
 * access to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Backpack : MonoBehaviour
{
    /// <summary>
    /// Awake creates xSize * ySize slots, so the default 7 by 5 grid gives 35 slots with ids 1 to
    /// 35.
    /// </summary>
    public int xSize = 7;
    public int ySize = 5;
    public float distanceBetweenSlots = 1f;
    public float zoffsetSlots = 1f;
    public bool givebonus;
    public GameObject slotsGroup;
    public GameObject slotSample;
    public GameObject blockedSlotsGroup;
    public GameObject blockedSlotSample;
    public List<DropD> dataBase;
    public GameObject firstSelector;
    public GameObject secondSelector;
    public TextMeshProUGUI hint;
    public TextMeshProUGUI hintSpawnWave;
    public Vector3 pos;
    /// <summary>
    /// Both flags are static, so they are shared by every Backpack; Fix/Unfix and Open/Close set
    /// them.
    /// </summary>
    public static bool isFixed;
    public static bool isHidden = false;
    private Vector3 openPos;
    private Vector3 closePos;
    public LerpPosition inventoryIsFull;
    public Button inventoryButton;
    public BlinkSinusoidUI inventoryButtonRed;
    public Button separateButton;
    public Button sellButton;
    private Vector3 backPos;
    public static Backpack instance;
    public List<SlotData> data;
    public DropD coin;
    /// <summary>
    /// Receives the leftover counts from GiveBonus's AddItem calls.
    /// </summary>
    private int outOfSpace;
    /// <summary>
    /// Generated grid slots come first in row order, then other scene slots; RemoveItem relies on
    /// the grid occupying the first xSize * ySize entries.
    /// </summary>
    public List<SlotMB> slots = new List<SlotMB>();
    public bool giveBoost;

    /// <summary>
    /// Собирает ресурсы со слотов в инвентарь
    /// </summary>
    public static void GatherResourcesFromPlayground()
    {
        // Raises SlotMB's static delegate, so the gathering itself is done by whatever handlers
        // subscribed to it.
        SlotMB.TryToPutOresFromPlayground.Invoke();
    }

    public void GatherResourcesFromPlaygroundButoon()
    {
        SlotMB.TryToPutOresFromPlayground.Invoke();
    }

    /// <summary>
    /// Даёт буст
    /// </summary>
    public void GiveBonus()
    {
        // Adds 3 of every database entry; a coin entry becomes 3 gold, and anything that does not
        // fit is lost into outOfSpace.
        for (int i = 0; i < dataBase.Count; i++)
        {
            AddItem(dataBase[i], 3, out outOfSpace);
        }

        GoldCounter.Gold += 1000;
        ToolsCounter.Tools += 1000;
    }

    public void ShowHideInventory()
    {
        if (isHidden)
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Закрыть бп
    /// </summary>
    public void Close()
    {
        // Close only moves the panel while the mining toggle is on; otherwise the panel stays open
        // and isHidden keeps its value.
        if (GUIManager.Instance.miningToggle.isOn)
        {
            transform.localPosition = closePos;
            isHidden = true;
        }
    }

    /// <summary>
    /// Открыть бп
    /// </summary>
    public void Open()
    {
        transform.localPosition = openPos;
        isHidden = false;
        // Stops the red blink that InventoryIsFull starts.
        inventoryButtonRed.Stop();
    }

    /// <summary>
    /// Устанавливает фиксированность бэкпэка
    /// </summary>
    public void SetFix(bool value)
    {
        if (value)
        {
            Fix();
        }
        else
        {
            Unfix();
        }
    }

    /// <summary>
    /// Фиксированность backpack
    /// </summary>
    public void Fix()
    {
        isFixed = true;
        Open();
        // Fix forces the panel open and locks the button so the player cannot hide it; Unfix
        // re-enables the button, and its Close is still subject to the mining toggle.
        inventoryButton.interactable = false;
    }

    public void Unfix()
    {
        isFixed = false;
        Close();
        inventoryButton.interactable = true;
    }

    /// <summary>
    /// Находит предмет в бд через индекс
    /// </summary>
    public DropD GetItemInDataBase(int ID)
    {
        // Linear search that returns the first entry with a matching id, or null when none
        // matches.
        for (int i = 0; i < dataBase.Count; i++)
        {
            if (dataBase[i].id == ID)
            {
                return dataBase[i];
            }
        }

        return null;
    }

    private void Start()
    {
        // Start runs after every Awake, so the slots already exist when the bonus items are added.
        if (givebonus)
        {
            GiveBonus();
        }
    }

    private void Awake()
    {
        instance = this;
        // The open position is wherever the panel was placed; the closed position differs from it
        // only in y.
        openPos = transform.localPosition;
        closePos = openPos;
        closePos.y = 1600;

        tag = "BackPack";

        int totalCount = 0;
        // Row-major order gives id = y * xSize + x + 1; with xSize 7, the slot at x = 2, y = 1
        // gets id 10 and sits at (2d, -d).
        for (int y = 0; y < ySize; y++)
        {
            for (int x = 0; x < xSize; x++)
            {
                totalCount++;
                GameObject newSlot = Instantiate(slotSample,
                    new Vector3(x * distanceBetweenSlots, -y * distanceBetweenSlots, zoffsetSlots), Quaternion.identity);
                GameObject blockedSlot = Instantiate(blockedSlotSample,
                    new Vector3(x * distanceBetweenSlots, -y * distanceBetweenSlots, zoffsetSlots), Quaternion.identity);
                slots.Add(newSlot.GetComponent<SlotMB>());
                newSlot.GetComponent<SlotMB>().id = totalCount;
                // With worldPositionStays false, the instantiation position becomes the slot's
                // local offset inside its group.
                newSlot.transform.SetParent(slotsGroup.transform, false);
                blockedSlot.transform.SetParent(blockedSlotsGroup.transform, false);
                blockedSlot.SetActive(true);
                newSlot.transform.name = "InventorySlot" + totalCount;
            }
        }

        // Picks up the slots just created as well as any others in the scene, so the Contains
        // check prevents duplicates.
        foreach (SlotMB slot in FindObjectsOfType<SlotMB>())
        {
            if (!slots.Contains(slot)) slots.Add(slot);
        }

        // Both selectors start on the first slot, so SepareteSlot's same-parent test initially
        // holds.
        SlotMB.MakeParent(firstSelector.transform, slots[0].gameObject.transform);
        SlotMB.MakeParent(secondSelector.transform, slots[0].gameObject.transform);
    }

    public void LoadSlots()
    {
        data = SaveLoad.LoadingData.slotData;
        if (data != null)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                // Every entry is checked against every slot, so a later entry with the same slotId
                // overwrites an earlier one.
                for (int j = 0; j < data.Count; j++)
                {
                    if (data[j] == null)
                    {
                        continue;
                    }

                    if (slots[i].id == data[j].slotId)
                    {
                        // An unknown itemId yields a null dropD, and the slot then stays empty
                        // with its visuals off.
                        slots[i].item.dropD = GetItemInDataBase(data[j].itemId);
                        slots[i].item.count = slots[i].item.dropD != null ? data[j].count : 0;

                        if (slots[i].item.count > 0 && slots[i].item.dropD != null)
                        {
                            slots[i].item.UpdateItemVisual();
                            slots[i].item.TurnOn();
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                // Turns visuals on for any slot with a positive count, whether or not a saved
                // entry matched it.
                if (slots[i].item.count > 0)
                {
                    slots[i].item.UpdateItemVisual();
                    slots[i].item.TurnOn();
                }
            }
        }
    }

    /// <summary>
    /// Находит слот с неполным стаком
    /// </summary>
    public ItemMB FindUnfilledItem(DropD dropd)
    {
        for (int i = 0; i < slots.Count; i++)
        {
            // Only slots whose runtime type implements IStockable and that are active in the
            // hierarchy count; the first match in list order wins.
            if (slots[i] is IStockable)
            {
                if (slots[i].gameObject.activeInHierarchy)
                {
                    if (slots[i].item.dropD != null)
                    {
                        if (slots[i].item.dropD == dropd)
                        {
                            if (slots[i].item.count < slots[i].item.dropD.MaxStack)
                            {
                                return slots[i].item;
                            }
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// находит любой пустой слот
    /// </summary>
    public SlotMB FindEmptySlot()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            if (slots[i] is IStockable)
            {
                if (slots[i].gameObject.activeInHierarchy)
                {
                    // A slot counts as empty when it has no item type, whatever its count.
                    if (slots[i].item.dropD == null)
                    {
                        return slots[i];
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Добавляет предмет в слот
    /// </summary>
    public void AddItem(DropD dropd, int addCount, out int outOfSpace)
    {
        // Coins never occupy a slot; the whole amount goes straight to gold.
        if (dropd == coin)
        {
            GoldCounter.Gold += addCount;
            outOfSpace = 0;
            return;
        }

        // Example with MaxStack 10: a stack holds 7 and 15 are added; 3 fill it to 10, an empty
        // slot takes 10, and 2 remain, so InventoryIsFull fires and outOfSpace is 2.
        int remaining = addCount;
        ItemMB itemMb = FindUnfilledItem(dropd);
        if (itemMb != null)
        {
            if (remaining <= itemMb.dropD.MaxStack - itemMb.count)
            {
                itemMb.count += remaining;
                remaining = 0;
                itemMb.textGO.text = itemMb.count.ToString();
                outOfSpace = 0;
                itemMb.slot.UpdateItemAndSlot();
                return;
            }

            remaining -= itemMb.dropD.MaxStack - itemMb.count;
            itemMb.count = itemMb.dropD.MaxStack;
            itemMb.textGO.text = itemMb.count.ToString();
            itemMb.slot.UpdateItemAndSlot();
        }

        // At most one partial stack and one empty slot are used per call.
        SlotMB slot = FindEmptySlot();
        if (slot != null)
        {
            itemMb = slot.item;
            itemMb.dropD = dropd;
            if (remaining <= itemMb.dropD.MaxStack)
            {
                itemMb.count = remaining;
                remaining = 0;
                itemMb.textGO.text = itemMb.count.ToString();
                outOfSpace = 0;
                // Turns on the text and image of a slot that was empty until now.
                ItemToItemMB(dropd, itemMb);
                itemMb.slot.UpdateItemAndSlot();
                return;
            }

            remaining -= itemMb.dropD.MaxStack;
            itemMb.count = itemMb.dropD.MaxStack;
            itemMb.textGO.text = itemMb.count.ToString();
            ItemToItemMB(dropd, itemMb);
            itemMb.slot.UpdateItemAndSlot();
        }

        // Reached only when the amount did not fully fit, including when no slot could take
        // anything.
        InventoryIsFull();
        outOfSpace = remaining;
    }


    private void ItemToItemMB(DropD item, ItemMB itemMB)
    {
        itemMB.textGO.gameObject.SetActive(true);
        itemMB.imageGO.gameObject.SetActive(true);
        itemMB.dropD = item;
        itemMB.UpdateItemVisual();
    }

    public void RemoveItem(DropD dropd)
    {
        // Takes one unit from the first grid slot holding the item, and clears the slot's type and
        // visuals when it reaches zero.
        for (int i = 0; i < xSize * ySize; i++)
        {
            ItemMB itemMB = slots[i].item;
            if (itemMB.dropD != null && itemMB.dropD.id == dropd.id && itemMB.count > 0)
            {
                itemMB.count--;
                itemMB.textGO.text = itemMB.count.ToString();
                if (itemMB.count == 0)
                {
                    itemMB.textGO.gameObject.SetActive(false);
                    itemMB.imageGO.gameObject.SetActive(false);
                    itemMB.dropD = null;
                }

                return;
            }

            NotEnoughResources();
        }
    }

    /// <summary>
    /// The item in whichever slot firstSelector is currently parented to.
    /// </summary>
    public ItemMB selectedItem => firstSelector.transform.parent.GetComponentInChildren<ItemMB>();

    /// <summary>
    /// Разделяет слот
    /// </summary>
    public void SepareteSlot()
    {
        // Splits only when both selectors mark the same slot and it holds more than one unit.
        // Half, rounded down, moves to the first active empty slot whose exact type is
        // SlotMBInventory, so 7 becomes 4 and 3.
        ItemMB firstItem = firstSelector.transform.parent.GetComponentInChildren<ItemMB>();
        if (firstItem.dropD != null)
        {
            DropD dropD = firstItem.dropD;
            if (firstSelector.transform.parent == secondSelector.transform.parent)
            {
                if (firstItem.count > 1)
                {
                    for (int i = 0; i < slots.Count; i++)
                    {
                        ItemMB secondItem = slots[i].item;
                        // Here empty means count 0, not a null item type.
                        if (slots[i] != null && secondItem.count == 0 && slots[i].gameObject.activeSelf &&
                            slots[i].GetType() == typeof(SlotMBInventory))
                        {
                            int finalCount = firstItem.count / 2;
                            for (int j = 0; j < finalCount; j++)
                            {
                                firstItem.count--;
                            }

                            firstItem.textGO.text = firstItem.count.ToString();

                            for (int j = 0; j < finalCount; j++)
                            {
                                secondItem.count++;
                            }

                            secondItem.textGO.text = secondItem.count.ToString();
                            ItemToItemMB(dropD, secondItem);
                            firstItem.slot.UpdateItemAndSlot();
                            secondItem.slot.UpdateItemAndSlot();
                            return;
                        }
                    }
                }
            }
        }
    }


    [HideInInspector]
    public void InventoryIsFull()
    {
        // Drives the inventoryIsFull LerpPosition toward 1 and starts the button blink, which Open
        // stops.
        inventoryIsFull.RunTo(1);
        inventoryButtonRed.StartBlink();
    }

    public void NotEnoughResources()
    {
    }


    public void PreSaveSlots()
    {
        // Stores one entry per slot in list order; empty slots become (0, 0, 0), which match none
        // of the grid slots numbered from 1 on load.
        List<SlotData> data = new List<SlotData>();
        for (int i = 0; i < slots.Count; i++)
        {
            if (slots[i].item.dropD != null)
            {
                data.Add(new SlotData(slots[i].id, slots[i].item.dropD.id, slots[i].item.count));
            }
            else
            {
                data.Add(new SlotData(0, 0, 0));
            }
        }


        // LoadSlots reads back this same field.
        SaveLoad.LoadingData.slotData = data;
    }
}
