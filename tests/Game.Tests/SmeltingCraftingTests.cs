/*
 * Drives a demo scene through smelting, the smelter boost, ability crafting, ability purchase and
 * the tutorial, then checks slots, saved slot data, events and text after simulated frames and
 * seconds. Each test builds a fresh scene with Scene() into the field s, which the smelter
 * property and the Stack helper read. Root and Craft build a hierarchy while it is inactive, fill
 * its fields, then activate it so its components wake with everything set. Static listeners and
 * TestingScript.testing are changed by some tests and put back before the test ends.
 */
using System.Linq;
using SaveLoad;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class SmeltingCraftingTests : GameTest
{
    /// <summary>
    /// Holds the scene of the running test, so each test must assign it before using smelter or
    /// Stack.
    /// </summary>
    DemoScene s;
    SmelterGO smelter => s.smelter;

    // Items land in a slot the way Backpack.AddItem puts them there.
    static void Put(SlotMB slot, DropD d, int count)
    {
        // The item data is set before UpdateItemAndSlot so that the slot refreshes from the new
        // values rather than the old ones.
        slot.item.dropD = d; slot.item.count = count; slot.item.TurnOn();
        slot.UpdateItemAndSlot();
    }

    /// <summary>
    /// Finds the first inventory slot holding d, so it can be dragged like a real stack; LINQ First
    /// throws if no such slot exists.
    /// </summary>
    GameObject Stack(DropD d) => s.backpack.slots.First(x => x is SlotMBInventory && x.item.dropD == d).gameObject;

    static T Ui<T>(string name, Transform parent) where T : Component => DemoScene.Make<T>(name, parent);
    static GameObject Make(string name, Transform parent, params System.Type[] types) => DemoScene.Make(name, parent, types);

    // A root that wakes once its fields are set.
    static Transform Root(string name)
    {
        GameObject go = Make(name, null);
        // Unity holds back Awake and OnEnable of components added to an inactive object, so
        // callers can assign fields first and activate afterwards.
        go.SetActive(false);
        return go.transform;
    }

    // The anvil screen, as the editor would hold it; it wakes when turned on.
    CraftPanel Craft()
    {
        Transform go = Root("Craft");
        CraftPanel c = go.gameObject.AddComponent<CraftPanel>();
        Make("Panel", go, typeof(SpriteRenderer));
        c.header = Make("Header", go, typeof(TextMeshProUGUI), typeof(LanguageJson)).GetComponent<TextMeshProUGUI>();
        c.body = Make("Body", go, typeof(TextMeshProUGUI), typeof(LanguageJson)).GetComponent<TextMeshProUGUI>();
        c.currentLevelValue = Ui<TextMeshProUGUI>("Current", go);
        c.nextLevelValue = Ui<TextMeshProUGUI>("Next", go);
        c.arrow = Make("Arrow", go);
        c.selector = Make("Selector", go).transform;
        c.levelUpVFX = Make("LevelUpVfx", go).transform;
        c.AutoFillButton = Ui<Button>("AutoFill", go);
        // The slot sample is built under the scene's prefab holder rather than under the panel.
        c.slotSample = DemoScene.Slot<SlotMBCraft>("CraftSlot", s.prefabs.transform).gameObject;
        // Activation comes only after every field is assigned, and two frames pass before
        // returning so the panel's start-up work has run.
        go.gameObject.SetActive(true);
        Host.RunFrames(2);
        return c;
    }

    [Fact]
    public void SmelterTurnsOreIntoItsProductBatchByBatch()
    {
        s = Scene();
        int smelted = 0;
        UnityEngine.Events.UnityAction count = () => smelted++;
        // OnOreSmelted is static, so the counter is removed again before the final asserts.
        SmelterGO.OnOreSmelted.AddListener(count);
        s.backpack.AddItem(s.ironOre, 2, out _);
        s.backpack.AddItem(s.coal, 2, out _);
        Host.Drag(Stack(s.ironOre), smelter.ore.gameObject);
        Host.Drag(Stack(s.coal), smelter.fuel.gameObject);
        Assert.True(smelter.Burning);

        // A batch takes just over three seconds: at 2.9 s there is no product yet, and by 3.15 s
        // one iron is out, one ore and one coal are used, the event has fired once and the second
        // pair keeps the smelter burning.
        Host.RunSeconds(2.9f, 0.05f);
        Assert.Null(smelter.product.item.dropD);
        Host.RunSeconds(0.25f, 0.05f);
        Assert.Equal((s.iron, 1, 1, 1, 1, true), (smelter.product.item.dropD, smelter.product.item.count,
            smelter.ore.item.count, smelter.fuel.item.count, smelted, smelter.Burning));

        // Another 3.2 s finishes the second batch, leaving two iron and empty ore and fuel slots,
        // so burning stops.
        Host.RunSeconds(3.2f, 0.05f);
        SmelterGO.OnOreSmelted.RemoveListener(count);
        Assert.Equal((2, 2, null, null, false), (smelted, smelter.product.item.count, smelter.ore.item.dropD, smelter.fuel.item.dropD, smelter.Burning));
        // Saved slot data is read back by id: 101 and 102 report itemId -1 once emptied, and 103
        // reports iron with the same count of 2 as the product slot.
        Assert.Equal(new[] { -1, -1, s.iron.id, 2 }, new[] { 101, 102, 103 }.Select(id => SlotMB.GetLoadDataById(id).itemId).Append(SlotMB.GetLoadDataById(103).count));
    }

    /// <summary>
    /// Each case removes one thing a batch needs: fuelShort and oreShort raise the recipe's need to
    /// 2 against one coal or ore, fuelPowerless burns iron, noProduct puts coal in the ore slot,
    /// otherProduct and fullProduct leave the product slot no room.
    /// </summary>
    [Theory, InlineData("fuelShort"), InlineData("oreShort"), InlineData("fuelPowerless"), InlineData("noProduct"), InlineData("otherProduct"), InlineData("fullProduct")]
    public void SmelterDoesNotBurnWithoutWhatABatchNeeds(string lack)
    {
        s = Scene();
        DropD ore = lack == "noProduct" ? s.coal : s.ironOre, fuel = lack == "fuelPowerless" ? s.iron : s.coal;
        if (lack == "fuelShort") s.ironOre.fuelPowerForProduct = 2;
        if (lack == "oreShort") s.ironOre.oreCountForProduct = 2;
        if (lack == "otherProduct") Put(smelter.product, s.coal, 1);
        if (lack == "fullProduct") Put(smelter.product, s.iron, s.iron.MaxStack);
        // Ore and fuel go in last, so the recipe and product slot are already prepared when they
        // arrive.
        Put(smelter.ore, ore, 1);
        Put(smelter.fuel, fuel, 1);
        Assert.False(smelter.Burning);
    }

    [Fact]
    public void LuckyMeltingDoublesBoostAndTestingModeSpeedTheBurnAndTakingOreOutInterruptsIt()
    {
        s = Scene();
        // With this lucky melting value the single batch below yields two iron, as asserted.
        AbilitiesHolder.Instance.ReturnCrafDByAbType(AbilityType.luckyMelting).values[0] = 101;
        // TestingScript.testing is static, so it is reset in the finally block even if an assert
        // fails.
        TestingScript.testing = true;
        SmelterBooster.instance.BoostIndex = 1;
        try
        {
            Put(smelter.ore, s.ironOre, 5);
            Put(smelter.fuel, s.coal, 5);
            // The run lasts just past 3/20 of a second, against about three seconds per batch in
            // the first test, yet one batch finishes.
            Host.RunSeconds(3f / 20 + 0.05f);
            Assert.Equal((2, true), (smelter.product.item.count, smelter.Burning));
            // Dragging the ore out mid-batch stops the burn straight away.
            Host.Drag(smelter.ore.gameObject, s.backpack.slots[0].gameObject);
            Assert.False(smelter.Burning);
        }
        finally { TestingScript.testing = false; }
    }

    [Fact]
    public void CollectingTheProductFillsTheBackpackAndRestartsTheSmelter()
    {
        s = Scene();
        Put(smelter.ore, s.ironOre, 1);
        Put(smelter.fuel, s.coal, 1);
        // A full product slot keeps the smelter from burning even though ore and fuel are present.
        Put(smelter.product, s.iron, s.iron.MaxStack);
        Assert.False(smelter.Burning);
        SlotMB[] inventory = s.backpack.slots.OfType<SlotMBInventory>().ToArray();
        // Every inventory slot holds iron, the first with 7 and the rest with 10, so the first
        // click can only top up the first slot.
        foreach (SlotMB slot in inventory) Put(slot, s.iron, slot == inventory[0] ? 7 : 10);

        // Moving 3 into inventory[0] takes it from 7 to 10 and leaves 7 in the product; the freed
        // room lets the smelter burn again, and the saved product count follows.
        smelter.product.OnClick();
        Assert.Equal((7, 10, true, 7), (smelter.product.item.count, inventory[0].item.count, smelter.Burning, SlotMB.GetLoadDataById(103).count));

        // With one inventory slot emptied, the second click moves all 7 remaining iron into it and
        // the product slot ends empty.
        inventory[1].item.PutNullDropD();
        smelter.product.OnClick();
        Assert.Equal((null, 7), (smelter.product.item.dropD, inventory[1].item.count));
    }

    [Fact]
    public void BoostRaisesTheMultiplierClampedAndFallsBackWhenTimeRunsOut()
    {
        s = Scene();
        SmelterBooster b = SmelterBooster.instance;
        b.BoostSmelter();
        // One boost raises the multiplier from x1 to x2, shows x3 as the next step and sets speed
        // to 2.
        Assert.Equal(("x2", "x3", 2f), (b.textCurrent.text, b.textNext.text, b.speed));
        // Further boosts stop at x3, which is BoostIndex 2.
        b.BoostSmelter(); b.BoostSmelter();
        Assert.Equal(("x3", "x3", 2), (b.textCurrent.text, b.textNext.text, b.BoostIndex));
        // After 5.25 s the indicator reads 355/360, so five of the boost's 360 seconds are counted
        // as gone.
        Host.RunSeconds(5.25f, 0.05f);
        Assert.Equal((false, true, 355f / 360f), (b.vfx[0].activeSelf, b.vfx[2].activeSelf, b.boosterIndicator.fillAmount));
        // One-second steps let the 360-second run finish in 360 frames, after which the boost
        // falls back to index 0.
        Time.fixedDeltaTime = 1f;
        Host.RunSeconds(360, 1f);
        Assert.Equal((0, false), (b.BoostIndex, b.boosterRedIndicatorObject.activeSelf));

        // After the subscription purchase, setting BoostIndex to 0 still yields 2.
        StubStore.CompletePurchase(Purchaser.sub01);
        b.BoostIndex = 0;
        Assert.Equal(2, b.BoostIndex);
    }

    [Fact]
    public void CraftingFillsTheSlotsAndLevelsTheAbilityUp()
    {
        s = Scene();
        CraftPanel panel = Craft();
        int levelUps = 0;
        UnityEngine.Events.UnityAction count = () => levelUps++;
        EventManager.OnAbilityLevelUp.AddListener(count);
        var hp = ASlots.GetASlot(AbilityType.maximumHp);
        hp.Click();
        Host.RunFrames(2);
        // Opening the max-hp ability lays out its two requirements, 2 iron and 2 coal, one unit
        // apart and centred on x = 0.
        Assert.Equal(new[] { (s.iron, 2, -0.5f), (s.coal, 2, 0.5f) }, panel.slots.Select(x => (x.item.dropD, x.countForCraft, x.transform.position.x)));
        Assert.Equal(("Maximum hp", "Improves maximum hp.", "10 ", "12 "), (panel.header.text, panel.body.text, panel.currentLevelValue.text, panel.nextLevelValue.text));

        // Five of each item cover the first level's 2 + 2, so AutoFill crafts at once.
        s.backpack.AddItem(s.iron, 5, out _);
        s.backpack.AddItem(s.coal, 5, out _);
        panel.AutoFill();
        Host.RunFrames(2);
        EventManager.OnAbilityLevelUp.RemoveListener(count);
        // The level is stored in PlayerPrefs under "ability" plus the ability's number, and the
        // value rises from 10 to 12 with one level-up event.
        Assert.Equal((1, 1, 12, 1), (hp.aData.level, PlayerPrefs.GetInt("ability" + (int)AbilityType.maximumHp),
            AbilitiesHolder.Instance.GetValue(AbilityType.maximumHp), levelUps));
        Assert.Contains(s.sound.soundTheme.CraftLevelUp, s.sound.GetComponent<AudioSource>().oneShots);
        // The slots empty and now ask for 3 of each, while the backpack keeps 5 - 2 = 3 of each.
        Assert.Equal(new[] { (0, 3), (0, 3) }, panel.slots.Select(x => (x.item.count, x.countForCraft)));
        Assert.Equal(new[] { 3, 3 }, s.backpack.slots.OfType<SlotMBInventory>().Take(2).Select(x => x.item.count));
        Assert.Equal(("12 ", "14 "), (panel.currentLevelValue.text, panel.nextLevelValue.text));

        // Three of each meets the next level's needs exactly.
        Put(s.backpack.slots[0], s.iron, 3);
        Put(s.backpack.slots[1], s.coal, 3);
        panel.AutoFill();
        Host.RunFrames(2);
        // Level 2 is the last: no craft slots remain, the next value reads "Max" and the auto-fill
        // button is hidden.
        Assert.Equal((2, 14, 0, "14 ", "Max", false), (hp.aData.level, AbilitiesHolder.Instance.GetValue(AbilityType.maximumHp),
            panel.slots.Count, panel.currentLevelValue.text, panel.nextLevelValue.text, panel.AutoFillButton.gameObject.activeSelf));
    }

    [Fact]
    public void AutoFillTakesFromProductSmelterAndTrashSlots()
    {
        s = Scene();
        // A trash slot is added next to the backpack so that AutoFill has one more source.
        SlotMBTrash trash = DemoScene.Slot<SlotMBTrash>("Trash", s.backpack.transform);
        trash.id = 200;
        CraftPanel panel = Craft();
        Put(smelter.product, s.iron, 1);
        Put(smelter.fuel, s.coal, 1);
        Put(trash, s.coal, 1);
        ASlots.GetASlot(AbilityType.maximumHp).Click();
        Host.RunFrames(2);
        panel.AutoFill();
        // One iron from the product and a coal from each of fuel and trash give counts 1 and 2;
        // the iron slot stays short of 2, so the level stays 0.
        Assert.Equal(new[] { 1, 2 }, panel.slots.Select(x => x.item.count));
        Assert.Equal(0, ASlots.GetASlot(AbilityType.maximumHp).aData.level);
        // new DropD[3] is three nulls, so all three sources must end empty.
        Assert.Equal(new DropD[3], new[] { smelter.product.item.dropD, smelter.fuel.item.dropD, trash.item.dropD });
    }

    [Fact]
    public void SavedCraftSlotsFollowAChangedRequirementList()
    {
        s = Scene();
        CraftPanel panel = Craft();
        CraftD hp = ASlots.GetASlot(AbilityType.maximumHp).craftDLevels;
        // The first saved id of this ability's craft slots; the next slot uses first + 1.
        int first = AbilitieTreeSlot.IDFormulaForSlots((int)AbilityType.maximumHp, 0);
        LoadingData.slotData.Add(new SlotData(first, s.iron.id, 1));
        LoadingData.slotData.Add(new SlotData(first + 1, s.coal.id, 1));
        ASlots.GetASlot(AbilityType.maximumHp).Click();
        Host.RunFrames(1);
        // The requirement list is changed after the panel opened, and the following frames make
        // the panel drop the saved items that no longer match without an explicit call.
        hp.requirements = new[] { new CraftD.Requirement { dropD = s.ironOre, count = 2 } };
        Host.RunFrames(2);
        Assert.Equal(new[] { (s.ironOre, 0) }, panel.slots.Select(x => (x.item.dropD, x.item.count)));

        // An item change inside the list is picked up by NewVersionCraftResolve, which also
        // rewrites the saved item id.
        hp.requirements[0].dropD = s.coal;
        panel.NewVersionCraftResolve();
        Assert.Equal((s.coal, s.coal.id), (panel.slots[0].item.dropD, SlotMB.GetLoadDataById(first).itemId));
        // Adding a second requirement makes the panel grow to two slots in list order.
        hp.requirements = new[] { hp.requirements[0], new CraftD.Requirement { dropD = s.iron, count = 1 } };
        panel.NewVersionCraftResolve();
        Host.RunFrames(2);
        Assert.Equal(new[] { s.coal, s.iron }, panel.slots.Select(x => x.item.dropD));
    }

    [Fact]
    public void BuyAbilityPanelSelectsTheAbilityUnlessTheRouletteShows()
    {
        s = Scene();
        CraftPanel panel = Craft();
        Transform root = Root("Buy");
        BuyAbilityPanel buy = root.gameObject.AddComponent<BuyAbilityPanel>();
        buy.panel = Make("Panel", root);
        buy.abilityName = Ui<TextMeshProUGUI>("Name", root);
        buy.abilityImage = Ui<Image>("Image", root);
        var price = Ui<BuyAbilityButtonController>("Price", root);
        price.priceText = Ui<TextMeshProUGUI>("PriceText", root);
        Roulette roulette = Ui<Roulette>("Roulette", root);
        roulette.panel = Make("Wheel", roulette.transform);
        root.gameObject.SetActive(true);
        // The roulette wheel starts hidden so the first OpenPanel can select the ability.
        roulette.panel.SetActive(false);
        Host.RunFrames(1);
        var lucky = ASlots.GetASlot(AbilityType.luckyMelting).craftDLevels;
        // A real sprite lets the image assertion compare an actual object.
        lucky.sprite = new Sprite();

        buy.OpenPanel(lucky);
        // The buy panel stays hidden for four frames and appears on the fifth.
        Host.RunFrames(4);
        Assert.False(buy.panel.activeSelf);
        Host.RunFrames(1);
        Assert.True(buy.panel.activeSelf);
        Assert.Equal(("Lucky melting", lucky.sprite, "20"), (buy.abilityName.text, buy.abilityImage.sprite, price.priceText.text));
        // Opening the buy panel also puts lucky melting into the craft panel's first slot.
        Assert.Equal(ASlots.GetASlot(lucky), panel.slots[0].aSlot);

        // With the roulette showing, the ability tree selection changes but the craft panel keeps
        // lucky melting.
        roulette.panel.SetActive(true);
        buy.OpenPanel(ASlots.GetASlot(AbilityType.ballsSpeed).craftDLevels);
        Host.RunFrames(5);
        Assert.Equal((ASlots.GetASlot(AbilityType.ballsSpeed), ASlots.GetASlot(lucky)), (ASlots.instance.aSlot, panel.slots[0].aSlot));
    }

    [Fact]
    public void BuyAbilityButtonSpendsToolsOnTheMissingItems()
    {
        s = Scene();
        Craft();
        var buy = Ui<BuyAbilityButtonController>("Buy", null);
        buy.priceText = Ui<TextMeshProUGUI>("Price", null);
        Button button = buy.gameObject.AddComponent<Button>();
        button.onClick.AddListener(buy.Buy);
        AbilitieTreeSlot lucky = ASlots.GetASlot(AbilityType.luckyMelting);
        lucky.Click();
        Host.RunFrames(2);
        // With 19 tools the price of 20 cannot be paid, so level and tools stay unchanged.
        ToolsCounter.Tools = 19;
        Host.Click(button.gameObject);
        Assert.Equal((20, 0, 19), (buy.price, lucky.aData.level, ToolsCounter.Tools));
        // With 25 tools the purchase goes through: 25 - 20 leaves 5 and the level rises to 1.
        ToolsCounter.Tools = 25;
        Host.Click(button.gameObject);
        Assert.Equal((1, 5), (lucky.aData.level, ToolsCounter.Tools));
    }

    [Fact]
    public void TutorialStepsAdvanceInTheSmelter()
    {
        // The tutorial state is saved before Scene() builds the scene, so the scene starts at the
        // fuel step.
        PlayerPrefs.SetInt("TutorialState", (int)TutorialState.putFuel);
        s = Scene();
        Transform root = Root("Tutorial");
        HandCursor hand = Ui<HandCursor>("Hand", root);
        TutorialSpot spot = Ui<TutorialSpot>("Spot", root);
        spot.spot = Make("Highlight", spot.transform);
        // The OnOreSmelted component starts disabled; the test checks that the tutorial enables it
        // after ore is placed.
        var armed = Make("Manager", root, typeof(TutorialManager)).AddComponent<OnOreSmelted>();
        armed.enabled = false;
        root.gameObject.SetActive(true);
        Host.RunFrames(1);

        s.backpack.AddItem(s.coal, 1, out _);
        s.backpack.AddItem(s.ironOre, 1, out _);
        // Putting in fuel moves the hand to the ore step.
        Host.Drag(Stack(s.coal), smelter.fuel.gameObject);
        Assert.Equal((int)TutorialState.putOre, hand.index);
        Host.Drag(Stack(s.ironOre), smelter.ore.gameObject);
        Assert.Equal((true, false), (armed.enabled, hand.gameObject.activeSelf));

        // Within 1.05 s the iron appears, the tutorial reaches the waiting step and the component
        // is disabled again.
        Host.RunSeconds(1.05f, 0.1f);
        Assert.Equal((s.iron, (int)TutorialState.waitForSmelter, false), (smelter.product.item.dropD, hand.index, armed.enabled));
    }
}
