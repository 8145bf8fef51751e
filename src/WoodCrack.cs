/*
 * A breakable solid thing that adds no behavior beyond SolidThingBreakable.
 */
using UnityEngine;

public class WoodCrack : SolidThingBreakable
{
    
}
