/*
 * Trash slot; lacking ISwitchableSlot, stacks dragged onto it replace its contents instead of
 * swapping.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SlotMBTrash : SlotMB, IDragHandler, IEndDragHandler, IDropHandler
{

    public override void OnDrop(PointerEventData eventData) { }

    public override void OnEndDrag(PointerEventData eventData) {
        base.OnEndDrag(eventData);
    }
}
