/*
 * Craft requirement slot: it holds units of one required item until countForCraft is reached,
 * taking them only through SlotMB.AddItemsForCraft, since its own drag and click handlers are
 * empty. On Start it loads its save, fills in the required item if empty and reconciles against
 * the current CraftD, then CheckIfDone shows progress and reports completion to CraftPanel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SlotMBCraft : SlotMB {
    public int number; //не совсем  number. number это номер Craft DataBase 
    /// <summary>
    /// Raised once per slot, when it first reaches its requirement.
    /// </summary>
    public static UnityEvent OnSlotComplete = new UnityEvent();
    public AbilitieTreeSlot aSlot;
    public int countForCraft;
    public bool isDone;


    public override void UpdateItemAndSlot() {
        base.UpdateItemAndSlot();
        CheckIfDone();
    }

    /// <summary>
    /// Zero shows 0 over the requirement count at the ability's level and dims the icon; a count at
    /// or above countForCraft latches isDone, fires OnSlotComplete only on that first time and asks
    /// CraftPanel to check all slots; otherwise it shows, for example, 3/5.
    /// </summary>
    public void CheckIfDone() {//I need that func for proper update whole craft square
        if (item != null && item.dropD != null) {
            BuyAbilityButtonController.InitPrices();
        }

        if (item.count == 0) {
            item.textGO.text = "<color=#a52a2aff>" + item.count.ToString() + "</color>/" + aSlot.craftDLevels.requirements[this.number].Count(aSlot.aData.level);
            this.item.imageGO.color = new Color(1, 1, 1, 0.5f);
        }
        else if (item.count >= countForCraft) {
            if (!isDone) {
                OnSlotComplete.Invoke();
            }
            isDone = true;
            this.item.imageGO.color = Color.white;
            item.textGO.text = "<color=#00ff00ff>" + this.countForCraft.ToString() + "/" + this.countForCraft.ToString() + "</color>";
            CraftPanel.instance.CheckIfAllSlotsIsDone();
        }
        else {
            item.textGO.text = item.count.ToString() + "/" + this.countForCraft;
            this.item.imageGO.color = Color.white;

        }
    }

    public new void Start() {
        base.Start();
        if (item.dropD == null) {
            item.dropD = aSlot.craftDLevels.requirements[this.number].dropD;
            item.UpdateItemVisual();
            SaveSlot();
        }
        VersionCraftResolve();
        CheckIfDone();
    }

    /// <summary>
    /// Compares this slot with the CraftD of the selected ability: an index past its requirements
    /// removes and destroys the slot, and a different required item replaces the stored one with
    /// count 0 and saves.
    /// </summary>
    private void VersionCraftResolve()
    {
        CraftD craftD = AbilitiesHolder.Instance.ReturnCrafDByAbType((AbilityType)ASlots.instance.aSlot.aData.idIndex);
        if (craftD == null)
        {
            print("CraaftDNotFound");
            return;
        }
        if(number >= craftD.requirements.Length)
        {
            CraftPanel.instance.slotsGO.Remove(gameObject);
            CraftPanel.instance.slots.Remove(this);
            Destroy(gameObject);
            print("CraftD resolved. Was differentLength");
            return;
        }
        if(item.dropD != craftD.requirements[this.number].dropD)
        {
            item.PutDropD(craftD.requirements[this.number].dropD);
            item.count = 0;
            SaveSlot();
            print("CraftD resolved. DropD changed");
            return;
        }
    }

    public override void OnBeginDrag(PointerEventData eventData) {
    }
    public override void OnDrag(PointerEventData eventData) {

    }
    public override void OnEndDrag(PointerEventData eventData) {
    }

    public override void OnDrop(PointerEventData eventData) {

    }

    public override void OnPointerClick(PointerEventData eventData) {
    }
}
