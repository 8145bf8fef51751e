/*
 * A slot kind that takes all its behaviour from SlotMB and adds ISwitchableSlot, with no members
 * of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotMBFortune : SlotMB, ISwitchableSlot
{
    
}
