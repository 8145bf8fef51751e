/*
 * Smelter output slot: IBlockDrop keeps it from being a drag target and it cannot be dragged from,
 * while OnClick sends the stack to the backpack. Any change interrupts and restarts the parent
 * SmelterGO, and a Run one second after Start or enable lets the smelter resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SlotMBProduct : SlotMB, IBlockDrop {
    private SmelterGO smelter;
    public int itemsLeft;

    public override void Awake() {
        smelter = GetComponentInParent<SmelterGO>();

        base.Awake();
    }

    public IEnumerator LateStart() {
        yield return new WaitForSeconds(1);
        smelter.Run();
    }

    public override void Start() {
        base.Start();
        StartCoroutine(LateStart());
    }

    void OnEnable() {
        StartCoroutine(LateStart());
    }

    public override void UpdateItemAndSlot() {
        base.UpdateItemAndSlot();
        smelter.Interrupt();
        smelter.Run();
    }

    public override void OnPointerClick(PointerEventData eventData) {
    }

    /// <summary>
    /// Moves as much as the backpack takes; leftovers stay here, a full transfer clears the slot,
    /// and Run follows since output space was freed.
    /// </summary>
    public void OnClick() {
        if (this.item.count > 0) {
            Backpack.instance.AddItem(this.item.dropD, this.item.count, out itemsLeft);
            if (itemsLeft == 0) {
                this.item.PutNullDropD();
                this.item.TurnOff();
            }
            this.item.count = itemsLeft;
            this.item.UpdateItemVisual();

            smelter.Run();

            SaveSlot();
        }
    }

    public override void OnBeginDrag(PointerEventData eventData) {
        
    }

    public override void OnDrag(PointerEventData eventData) {
        
    }
}
