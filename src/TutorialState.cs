/// <summary>
/// Tutorial steps in the order listed, from breaking the first block through the smelter, the anvil
/// and mining to the end of chapter one.
/// </summary>
public enum TutorialState
{
    aimAndBreakFirstBlock,
    openSmelter,
    putFuel,
    putOre,
    waitForSmelter,
    takeProduct,
    openAnvil,
    pressOnCountAbility,
    anvilPutResources,
    openMining,
    checkNewAbilityButton,
    breakAnotherBrick,
    chapter1end
}
