/*
 * Serializable save record for one slot: which item id it holds and how many, keyed by slot id.
 */
using System;
using UnityEngine;

[Serializable]
public class SlotData {
    public int count;
    public int slotId;
    public int itemId;

    public SlotData() {
        slotId = 0;
        itemId = 0;
        count = 0;
    }

    public SlotData(int slotId, int itemId, int count) {
        this.slotId = slotId;
        this.itemId = itemId;
        this.count = count;
    }
}
