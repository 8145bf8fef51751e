/*
 * Ore and fuel slot of a SmelterGO: picking a stack up interrupts smelting, and a drop or the end
 * of a drag restarts it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SlotMBSmelter : SlotMB, ISwitchableSlot, IDragHandler, IEndDragHandler, IDropHandler, IStockable {
    SmelterGO smelter;

    public override void Awake() {
        smelter = GetComponentInParent<SmelterGO>();

        base.Awake();
    }

    public override void Start() {
        base.Start();
    }

    /// <summary>
    /// Interrupts only when the ore or fuel item changed since the last Run, so topping up the same
    /// item keeps the timer running.
    /// </summary>
    public override void UpdateItemAndSlot() {
        base.UpdateItemAndSlot();

        if (smelter.IsChanged()) {
            smelter.Interrupt();
        }
        smelter.Run();
    }

    public override void OnDrop(PointerEventData eventData) {
        smelter.Interrupt();
        smelter.Run();
    }

    public override void OnBeginDrag(PointerEventData eventData) {
        base.OnBeginDrag(eventData);
        smelter.Interrupt();
    }

    public override void OnEndDrag(PointerEventData eventData) {
        base.OnEndDrag(eventData);
        smelter.Interrupt();
        smelter.Run();
    }
}
