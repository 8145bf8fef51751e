// The host's part: the small scene that the editor would hold, built in code (objects, components,
// inspector values) with the assets the editor would load (items, abilities, a block).
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the items, block data and sample objects that Build creates, so that SpawnBlock and Fire
/// can clone the samples later.
/// </summary>
public class DemoScene
{
    /// <summary>
    /// Item data shared by the backpack, smelter, abilities and block drops. Build fills these
    /// before anything that refers to them.
    /// </summary>
    public DropD gold, coal, ironOre, iron;
    public BlockD blockD;
    public Backpack backpack;
    public SmelterGO smelter;
    public GameObject blockSample, ballSample, prefabs;
    public SoundManager sound;
    public Purchaser purchaser;

    /// <summary>
    /// Creates a named object, parents it while keeping its local transform (worldPositionStays
    /// false), then adds the components in the given order. Under an inactive parent, their Awake
    /// waits until the hierarchy turns on.
    /// </summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type component in components) go.AddComponent(component);
        return go;
    }

    /// <summary>
    /// Returns the T just added, found with GetComponent on the new object.
    /// </summary>
    public static T Make<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Builds an item asset whose asset name equals its title. Its sprite is an empty Sprite named
    /// after it.
    /// </summary>
    public static DropD Item(int id, string title, int maxStack, string tips)
    {
        DropD d = ScriptableObject.CreateInstance<DropD>();
        d.id = id; d.title = title; d.MaxStack = maxStack; d.inventoryTips = tips; d.name = title;
        d.sprite = new Sprite { name = title };
        return d;
    }

    /// <summary>
    /// Builds an ability from its per-level values. values[0] becomes outputValue and the array
    /// length becomes the level count, so values must not be empty. Each needed item asks for 2
    /// plus 1 per level, e.g. Count(2) = 2 + 1 × 2 = 4.
    /// </summary>
    public static CraftD Ability(AbilityType type, int[] values, params DropD[] needs)
    {
        CraftD c = ScriptableObject.CreateInstance<CraftD>();
        c.abilityType = type; c.values = values; c.outputValue = values[0]; c.maximumLevels = values.Length;
        // Header and body are keys such as ability.maximumHp.header, not display text.
        c.header = "ability." + type + ".header"; c.body = "ability." + type + ".body";
        c.requirements = Array.ConvertAll(needs, d => new CraftD.Requirement { dropD = d, count = 2, countPerLevel = 1 });
        return c;
    }

    /// <summary>An inventory-style slot: the slot, its item, the item's count text and image.</summary>
    public static T Slot<T>(string name, Transform parent) where T : SlotMB
    {
        // The item child, with its count text and image, is built and turned off before the slot
        // component is attached.
        GameObject slot = Make(name, parent);
        Item(slot.transform).TurnOff();
        return slot.AddComponent<T>();
    }

    /// <summary>
    /// An ItemMB with Count (Text) and Image children wired into its fields.
    /// </summary>
    static ItemMB Item(Transform parent)
    {
        ItemMB itemMB = Make<ItemMB>("Item", parent);
        itemMB.textGO = Make<Text>("Count", itemMB.transform);
        itemMB.imageGO = Make<Image>("Image", itemMB.transform);
        return itemMB;
    }

    static TextMeshProUGUI Tmp(string name, Transform parent) => Make<TextMeshProUGUI>(name, parent);

    /// <summary>
    /// Order matters here. Items come first, since abilities and the block refer to them, and the
    /// scene root stays inactive until every field is set.
    /// </summary>
    public static DemoScene Build()
    {
        var s = new DemoScene();
        s.gold = Item(1, "Gold", 999, "tips.gold");
        s.coal = Item(2, "Coal", 10, "tips.coal");
        // Coal is the only item given fuel power, set to 1.
        s.coal.fuelPower = 1;
        // Iron is made before iron ore because the ore's product points at it. Ore smelts into
        // iron in 3 seconds.
        s.iron = Item(4, "Iron", 10, "tips.iron");
        s.ironOre = Item(3, "Iron Ore", 10, "tips.ironOre");
        s.ironOre.product = s.iron; s.ironOre.smeltTime = 3f;

        // Samples live under an inactive root, as prefabs outside the scene.
        s.prefabs = Make("Prefabs", null);
        // A sample keeps its own active flag, so a clone made by Instantiate at the scene root
        // comes out active and starts at once.
        s.prefabs.SetActive(false);
        Transform p = s.prefabs.transform;

        // The MainCamera tag is what Camera.main looks up.
        Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        // Everything else wakes at once when the scene root turns on, after its fields are set.
        Transform scene = Make("Scene", null).transform;
        // Inactive until the end of Build, so no Awake or OnEnable under it runs before its
        // references are filled.
        scene.gameObject.SetActive(false);

        // The clips are empty and carry only names, which fills the theme's fields.
        var soundTheme = ScriptableObject.CreateInstance<SoundTheme>();
        soundTheme.slotTake = new AudioClip { name = "slotTake" };
        soundTheme.productReady = new AudioClip { name = "productReady" };
        soundTheme.GoldCoin = new AudioClip { name = "GoldCoin" };
        soundTheme.CraftLevelUp = new AudioClip { name = "CraftLevelUp" };
        s.sound = Make("Sound", scene, typeof(AudioSource)).AddComponent<SoundManager>();
        s.sound.soundTheme = soundTheme;

        // Abilities: one tree slot per ability the game reads.
        ASlots aSlots = Make("Abilities", scene, typeof(AbilitiesHolder)).AddComponent<ASlots>();
        // Each ability has three levels. With values {0, 10, 20}, level 1 reads 10 through
        // AbilitiesHolder.GetValue.
        foreach (CraftD c in new[] {
            Ability(AbilityType.luckyMelting, new[] { 0, 10, 20 }, s.iron),
            Ability(AbilityType.maximumHp, new[] { 10, 12, 14 }, s.iron, s.coal),
            Ability(AbilityType.ballsSpeed, new[] { 0, 10, 20 }, s.coal),
            Ability(AbilityType.repairStation, new[] { 60, 50, 40 }, s.iron),
            Ability(AbilityType.ballsCount, new[] { 1, 2, 3 }, s.iron),
            Ability(AbilityType.inventorySlots, new[] { 0, 1, 2 }, s.coal) })
        {
            // Each slot is a child of Abilities, where ASlots collects them in Awake and matches
            // them by abilityType.
            AbilitieTreeSlot slot = Make<AbilitieTreeSlot>(c.abilityType.ToString(), aSlots.transform);
            slot.craftDLevels = c;
            // requiredSlot stays null, so IsAvailable is true and CheckAllAvailability hides every
            // Locked view.
            slot.lockedView = Make("Locked", slot.transform);
        }

        var purchases = Make("Purchases", scene, typeof(BuyEverythingForAnything));
        // A single empty id, so the array has index 0 and nothing after it.
        purchases.GetComponent<BuyEverythingForAnything>().ids = new[] { "" };
        s.purchaser = purchases.AddComponent<Purchaser>();
        // Empty arrays rather than null for the store's value and name tables.
        s.purchaser.IAPgoldValues = new int[0]; s.purchaser.IAPtoolsValues = new int[0]; s.purchaser.IAPName = new string[0];
        // The chained assignment makes the three text fields share one empty array.
        s.purchaser.coinsValueText = s.purchaser.toolsValueText = s.purchaser.priceCosts = new TextMeshProUGUI[0];
        s.purchaser.extraslotCost = Tmp("ExtraSlotCost", purchases.transform);
        s.purchaser.noAdsCost = Tmp("NoAdsCost", purchases.transform);
        s.purchaser.sub01Cost = Tmp("Sub01Cost", purchases.transform);
        s.purchaser.sub01Cost1 = Tmp("Sub01Cost1", purchases.transform);
        s.purchaser.offerPanel = Make("Offer", purchases.transform);

        // Backpack with its slot samples, selectors and notices.
        Transform ui = Make("Canvas", scene).transform;
        // The mining toggle is made as a sibling of GUI under Canvas and handed to GUIManager.
        Make("GUI", ui, typeof(GUIManager)).GetComponent<GUIManager>().miningToggle = Make<Toggle>("Mining", ui);
        Make("AddResources", ui, typeof(Button), typeof(AddResourcesButton));
        ItemChaser chaser = Make<ItemChaser>("ItemChaser", ui);
        // The chaser gets its own ItemMB child, built like a slot's item.
        chaser.itemMB = Item(chaser.transform);
        Make("Tools", ui, typeof(TextMeshProUGUI), typeof(ToolsCounter));
        GameObject backpackGO = Make("Backpack", ui);
        s.backpack = backpackGO.AddComponent<Backpack>();
        Backpack b = s.backpack;
        b.slotsGroup = Make("Slots", backpackGO.transform);
        b.blockedSlotsGroup = Make("Blocked", backpackGO.transform);
        // The slot sample is built under the prefabs root; the backpack keeps its object.
        b.slotSample = Slot<SlotMBInventory>("SlotSample", p).gameObject;
        b.blockedSlotSample = Make("BlockedSample", p);
        b.firstSelector = Make("FirstSelector", ui);
        b.secondSelector = Make("SecondSelector", ui);
        b.hint = Tmp("Hint", ui);
        b.hintSpawnWave = Tmp("HintWave", ui);
        b.inventoryIsFull = Make<LerpPosition>("InventoryFull", ui);
        // Two positions: zero, and 100 units up.
        b.inventoryIsFull.positions = new[] { Vector3.zero, Vector3.up * 100 };
        b.inventoryButton = Make<Button>("InventoryButton", ui);
        b.inventoryButtonRed = Make("InventoryRed", b.inventoryButton.transform, typeof(Image)).AddComponent<BlinkSinusoidUI>();
        b.separateButton = Make<Button>("Separate", ui);
        b.sellButton = Make<Button>("Sell", ui);
        // The list covers all four items, and gold doubles as the coin.
        b.dataBase = new List<DropD> { s.gold, s.coal, s.ironOre, s.iron };
        b.coin = s.gold;
        Make("GoldCounter", ui, typeof(TextMeshProUGUI), typeof(GoldCounter));

        // Smelter: ore, fuel and product slots under it.
        GameObject smelterGO = Make("Smelter", ui);
        s.smelter = smelterGO.AddComponent<SmelterGO>();
        // id 100 stays below the 1000 that IDFormulaForSlots starts at, e.g. IDFormulaForSlots(0,
        // 0) = 1000.
        s.smelter.id = 100;
        s.smelter.SmelterPanel = smelterGO.transform;
        // Ore and fuel use the smelter slot type; the product uses its own slot type.
        s.smelter.ore = Slot<SlotMBSmelter>("Ore", smelterGO.transform);
        s.smelter.fuel = Slot<SlotMBSmelter>("Fuel", smelterGO.transform);
        s.smelter.product = Slot<SlotMBProduct>("Product", smelterGO.transform);
        s.smelter.timerUI = Tmp("Timer", smelterGO.transform);
        s.smelter.burningVfx = Make("BurningVfx", smelterGO.transform);
        SmelterBooster booster = Make<SmelterBooster>("Booster", ui);
        booster.buttonBooster = Make<Button>("Boost", booster.transform);
        booster.boosterIndicator = Make<Image>("Indicator", booster.transform);
        booster.boosterRedIndicatorObject = Make("RedIndicator", booster.transform, typeof(Image));
        // The red indicator's object and its Image belong to one object, stored in two fields.
        booster.boosterRedIndicator = booster.boosterRedIndicatorObject.GetComponent<Image>();
        booster.boostText = Tmp("BoostText", booster.transform);
        booster.textCurrent = Tmp("Current", booster.transform);
        booster.textNext = Tmp("Next", booster.transform);
        // Three effects and three boost factors (1, 2 and 3), kept as arrays of equal length.
        booster.vfx = new[] { Make("Vfx0", booster.transform), Make("Vfx1", booster.transform), Make("Vfx2", booster.transform) };
        booster.boosts = new[] { 1f, 2f, 3f };

        // The playground: turret, walls, HP, rage, samples, the drop catcher and a block sample.
        Turret turret = Make<Turret>("Turret", scene);
        // No special attacks are set; the array is empty.
        Make("Specials", scene, typeof(MouseManager)).AddComponent<TurretSpecialAttacks>().specialAttacks = new ChargingWeapon[0];
        // Walls on the balls' mask (layer 0) send the balls back down to the turret.
        foreach (var (x, y, w, h) in new[] { (-8f, 8f, 1f, 16f), (8f, 8f, 1f, 16f), (0f, 16f, 17f, 1f) })
        {
            // Left and right walls at x -8 and 8 are 1 wide and 16 tall, centred at y 8, so they
            // span y 0 to 16. The top wall at y 16 is 17 wide, covering x -8.5 to 8.5.
            GameObject wall = Make("Wall", scene, typeof(BoxCollider2D));
            wall.transform.position = new Vector3(x, y, 0);
            wall.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
        }
        // Waves run from 1 to a final wave of 10. These are static values set before the scene
        // turns on.
        LevelManager.StartWave = 1;
        LevelManager.FinalWave = 10;
        // The FarmsPanel object is what OpenFarms turns on.
        Make("Farms", scene, typeof(FarmsController)).GetComponent<FarmsController>().farms = Make("FarmsPanel", scene);
        HPBar hp = Make<HPBar>("HP", ui);
        hp.bar = Bar("HPBar", ui);
        RageController rage = Make("Rage", ui, typeof(Button)).AddComponent<RageController>();
        rage.panel = Make("RagePanel", rage.transform);
        rage.vfxForButton = Make("RageButtonVfx", rage.transform);
        // The activation button is the Button added to the Rage object itself.
        rage.activationButton = rage.GetComponent<Button>();
        rage.bar = Bar("RageBar", rage.transform);
        rage.turretVfx = Make("TurretVfx", rage.transform);
        rage.turretVfx.SetActive(false);
        // The combo text sits two levels down under ComboRoot in the prefabs root, so it stays
        // inactive.
        rage.comboText = Make<TextMeshPro>("ComboText", Make("Combo", Make("ComboRoot", p).transform).transform);
        rage.blink = Make("RageBlink", rage.transform, typeof(Image)).AddComponent<BlinkSinusoidUI>();

        SamplesHolder samples = Make<SamplesHolder>("Samples", scene);
        // Inactive samples under the prefabs root, handed to SamplesHolder.
        samples.boxCollider = Make("BoxCollider", p, typeof(BoxCollider2D));
        samples.blockDestroyByMagicBall = Make("MagicBlockVfx", p);
        samples.textObject = Make("FloatingText", p, typeof(TextMesh));
        samples.comboSample = Make("ComboVfx", p);
        samples.ballGoldenVfx = Make("GoldenVfx", p);
        samples.magicDropD = s.gold;
        // The drop sample gets its sprite renderer, sound, arc movement and downward movement
        // before Drop is added and wired to them.
        GameObject dropGO = Make("Drop", p, typeof(SpriteRenderer), typeof(AudioSource), typeof(MoveArc), typeof(ThingMovingDown));
        Drop drop = dropGO.AddComponent<Drop>();
        drop.sprite = dropGO.GetComponent<SpriteRenderer>();
        drop.moveArc = dropGO.GetComponent<MoveArc>();
        drop.vfx = Make("DropVfx", p);
        samples.dropSample = dropGO;
        // The catcher sits 4 units below the origin.
        Make("DropCatcher", scene, typeof(AudioSource), typeof(DropCatcher)).transform.position = new Vector3(0, -4, 0);

        s.blockD = ScriptableObject.CreateInstance<BlockD>();
        // dropsMultiplier 1 spawns the drop list once; the block deals damage 1.
        s.blockD.title = "Stone"; s.blockD.damage = 1; s.blockD.dropsMultiplier = 1;
        s.blockD.drops = new List<DropD> { s.ironOre, s.coal, s.gold };
        s.blockD.colliderType = BlockColliderType.box;
        // Four head and four body slots; index 0 is filled and 1 to 3 stay null.
        s.blockD.graphic = new GraphicD { headSprites = new Sprite[4], bodySprites = new Sprite[4] };
        s.blockD.graphic.headSprites[0] = new Sprite { name = "StoneHead" };
        s.blockD.graphic.bodySprites[0] = new Sprite { name = "StoneBody" };
        // The block's Body, Hp and Ores children exist before BlockMB is added.
        s.blockSample = Make("Block", p, typeof(SpriteRenderer), typeof(BlockHeadAndBodySprites), typeof(Animation), typeof(ThingMovingDown));
        Make("Body", s.blockSample.transform, typeof(SpriteRenderer));
        Make("Hp", s.blockSample.transform, typeof(TextMesh));
        Make("Ores", s.blockSample.transform, typeof(ScatterSprites));
        s.blockSample.AddComponent<BlockMB>();

        s.ballSample = Make("Ball", p, typeof(BoxCollider2D), typeof(BounceMovement));
        s.ballSample.GetComponent<BoxCollider2D>().size = Vector2.one * 0.2f;
        // Mask 1 is the bit of layer 0 (1 << 0), the walls' layer. The ball itself sits on layer
        // 1, outside that mask.
        s.ballSample.GetComponent<BounceMovement>().mask = 1;
        s.ballSample.layer = 1;
        // BulletBall comes after BounceMovement because its Awake fetches that component and
        // subscribes to onHit. Under the inactive root, that Awake waits for a clone.
        s.ballSample.AddComponent<BulletBall>();
        turret.ball = s.ballSample;

        // Turning the root on runs Awake and OnEnable for everything under Scene, with all fields
        // in place.
        scene.gameObject.SetActive(true);
        return s;
    }

    /// <summary>
    /// A UniversalBar with a Fill Image child as its bar image.
    /// </summary>
    static UniversalBar Bar(string name, Transform parent)
    {
        UniversalBar bar = Make<UniversalBar>(name, parent);
        bar.barImage = Make<Image>("Fill", bar.transform);
        return bar;
    }

    /// <summary>A block on the field, set up as the level's spawner would.</summary>
    public BlockMB SpawnBlock(Vector3 position, int hp)
    {
        // Cloned at the scene root, the block is active at once. hp is assigned after SetBlockD,
        // so it ends equal to the argument.
        BlockMB block = UnityEngine.Object.Instantiate(blockSample, position, Quaternion.identity).GetComponent<BlockMB>();
        block.SetBlockD(blockD, hp);
        block.hp = hp;
        return block;
    }

    /// <summary>A ball fired from the turret along Turret.direction.</summary>
    public BulletBall Fire(Vector3 from)
    {
        // The clone's OnEnable joins Ball.balls and copies Turret.Instance.direction, so aim
        // before firing.
        return UnityEngine.Object.Instantiate(ballSample, from, Quaternion.identity).GetComponent<BulletBall>();
    }
}
