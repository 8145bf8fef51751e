using UnityEngine;

/// <summary>
/// Backpack slot; the marker interfaces let it take swaps.
/// </summary>
public class SlotMBInventory : SlotMB, ISwitchableSlot, IStockable {

}
