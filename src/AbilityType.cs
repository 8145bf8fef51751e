/// <summary>
/// Lists the ability kinds that other code passes to AbilitiesHolder.Instance.GetValue, such as
/// repairStation for repair time, maximumHp for health and magicBall for damage.
/// </summary>
public enum AbilityType
{
    none,
    ballsCriticalDamage, //1
    ballsCount,  //2
    ballsLuckyDropChance, //3
    lazerCount,  //4
    maximumHp,  //5
    inventorySlots,  //6

    
    luckyMelting,
    rayElement,  //8
    bombLauncher,
    hookModule,
    swarmBall,
    ballsSpeed,  //12
    lightingRod,  //13
    sawMill,  //14
    mine,  //15
    repairStation,  //16
    camp,  //17
    electricBall,//18
    frozenBall,
    rockBall,
    magicBall, //21
    boomerang,
}
