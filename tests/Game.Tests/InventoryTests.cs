/*
 * Exercises the backpack inventory of the demo scene: picking up and stacking items, splitting,
 * dragging between ordinary, trash, product and craft slots, saving and reloading slot records,
 * the show/hide panel, the hint, the counters and two small item panels. Each test builds the
 * scene with Scene(), or with Load, which queues SlotData records before the first frame so the
 * backpack reads them when it starts. Stack renders a slot as "title xcount" or "empty", so a row
 * of slots can be compared as strings in one assertion. Saved slot ids are the zero-based slot
 * index plus one, as Load((1, Coal, 7)) ending up in Stack(0) shows.
 */
using System.Collections.Generic;
using System.Linq;
using SaveLoad;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : GameTest
{
    /// <summary>
    /// The current test's scene; the YouGot and SlotForDropD tests never set it, so B cannot be
    /// used there.
    /// </summary>
    DemoScene s;
    Backpack B => s.backpack;

    // The panel's statics start as a fresh launch has them.
    public InventoryTests() { Backpack.isHidden = Backpack.isFixed = false; }

    /// <summary>
    /// Item ids as saved in SlotData records; each loads back as the item of that title, for
    /// example Ore as "Iron Ore".
    /// </summary>
    const int Coal = 2, Ore = 3, Iron = 4;

    /// <summary>The demo scene started from save data holding (slot id, item id, count) records.</summary>
    void Load(params (int id, int item, int count)[] saved)
    {
        // Records are added after Build but before the first frame, so they are already in
        // LoadingData when the scene starts and fills its slots.
        s = DemoScene.Build();
        foreach (var r in saved) LoadingData.slotData.Add(new SlotData(r.id, r.item, r.count));
        Host.RunFrames(1);
    }

    string Stack(int i) => Stack(B.slots[i]);
    /// <summary>
    /// A null dropD is the empty state; otherwise the title and count are joined by " x", giving
    /// "Coal x7".
    /// </summary>
    static string Stack(SlotMB slot) => slot.item.dropD == null ? "empty" : slot.item.dropD.title + " x" + slot.item.count;
    GameObject Go(int i) => B.slots[i].gameObject;
    /// <summary>
    /// Joins the text of every T in the scene, so "50,50" means two counters that each show 50.
    /// </summary>
    static string Text<T>() where T : Component => string.Join(",", Object.FindObjectsOfType<T>().Select(c => c.GetComponent<TextMeshProUGUI>().text));

    /// <summary>A craft panel as the editor would hold it, showing the slots of the picked ability.</summary>
    SlotMBCraft[] CraftSlots(AbilityType type)
    {
        // The panel root stays inactive until selector, buttons, texts and slot sample are
        // assigned, then is switched on so the panel wakes with all of them in place.
        Transform p = DemoScene.Make("Craft", null).transform;
        p.gameObject.SetActive(false);
        DemoScene.Make("Panel", p, typeof(SpriteRenderer));
        CraftPanel panel = p.gameObject.AddComponent<CraftPanel>();
        panel.selector = DemoScene.Make("Selector", p).transform;
        panel.AutoFillButton = DemoScene.Make<Button>("AutoFill", p);
        panel.header = DemoScene.Make("Header", p, typeof(TextMeshProUGUI), typeof(LanguageJson)).GetComponent<TextMeshProUGUI>();
        panel.body = DemoScene.Make("Body", p, typeof(TextMeshProUGUI), typeof(LanguageJson)).GetComponent<TextMeshProUGUI>();
        panel.currentLevelValue = DemoScene.Make<TextMeshProUGUI>("Current", p);
        panel.nextLevelValue = DemoScene.Make<TextMeshProUGUI>("Next", p);
        panel.arrow = DemoScene.Make("Arrow", p);
        panel.slotSample = DemoScene.Slot<SlotMBCraft>("CraftSlot", s.prefabs.transform).gameObject;
        // The chosen ability decides which recipe slots the panel lays out.
        ASlots.instance.aSlot = ASlots.GetASlot(type);
        p.gameObject.SetActive(true);
        // Two frames pass before panel.slots is read, so the panel has started and built its
        // slots.
        Host.RunFrames(2);
        return panel.slots.ToArray();
    }

    [Fact]
    public void PickingUpFillsAStackCarriesTheRestIntoOneEmptySlotAndShowsTheFullNotice()
    {
        s = Scene();
        // 7 and then 2 coal share slot 0 at 9, which is not full, so the button does not blink
        // yet.
        B.AddItem(s.coal, 7, out int left);
        B.AddItem(s.coal, 2, out left);
        Assert.False(B.inventoryButtonRed.isBlinking);

        // With 9 in slot 0 and a stack limit of 10, 15 coal goes 1 to slot 0 and 10 to slot 1, and
        // the last 4 come back in left instead of opening slot 2.
        B.AddItem(s.coal, 15, out left);
        // Half a second lets the full-inventory notice move up before its height is checked.
        Host.RunSeconds(0.5f);
        Assert.Equal(new[] { "Coal x10", "Coal x10", "empty" }, new[] { Stack(0), Stack(1), Stack(2) });
        Assert.Equal("10", B.slots[1].item.textGO.text);
        Assert.Equal(4, left);
        Assert.True(B.inventoryButtonRed.isBlinking);
        Assert.True(B.inventoryIsFull.transform.localPosition.y > 50);

        // Gold is counted as currency and takes no slot.
        B.AddItem(s.gold, 5, out left);
        Assert.Equal(5, GoldCounter.Gold);
        Assert.Equal("5", Text<GoldCounter>());
        Assert.Equal("empty", Stack(2));
    }

    [Fact]
    public void BonusAddsThreeOfEachItemAndRemoveTakesOneUnit()
    {
        s = Scene();
        B.GiveBonus();
        // Each slot item arrives as its own stack of 3, in slots 0 to 2.
        Assert.Equal(new[] { "Coal x3", "Iron Ore x3", "Iron x3", "empty" }, Enumerable.Range(0, 4).Select(Stack));
        Assert.Equal(1003, GoldCounter.Gold);
        Assert.Equal(1000, ToolsCounter.Tools);

        // Each call takes a single unit; at zero the slot clears and its icon is hidden.
        B.RemoveItem(s.ironOre);
        Assert.Equal("Iron Ore x2", Stack(1));
        B.RemoveItem(s.ironOre);
        B.RemoveItem(s.ironOre);
        Assert.Equal("empty", Stack(1));
        Assert.False(B.slots[1].item.imageGO.gameObject.activeSelf);
    }

    [Fact]
    public void SplittingAClickedOddStackMovesTheSmallerHalfToAnEmptySlot()
    {
        Load((1, Coal, 7));
        // The click selects slot 0 as the stack to split.
        Host.Click(Go(0));
        B.SepareteSlot();
        // 7 splits into 4 that stay and 3 that move to the first empty slot, whose saved record
        // (id 2) is updated at once.
        Assert.Equal(new[] { "Coal x4", "Coal x3" }, new[] { Stack(0), Stack(1) });
        Assert.True(B.slots[1].item.imageGO.gameObject.activeSelf);
        Assert.Equal(3, SlotMB.GetLoadDataById(2).count);
    }

    [Fact]
    public void GatheringMakesADropThatDidNotFitRetryOnceThereIsRoom()
    {
        s = Scene();
        // 37 stacks of 10 coal leave no room, so the block's iron ore drop is marked outOfSpace.
        for (int i = 0; i < 37; i++) B.AddItem(s.coal, 10, out _);
        BlockMB block = s.SpawnBlock(new Vector3(0, 5, 0), 1);
        Host.RunFrames(1);
        block.SpawnDrops(s.ironOre);
        Assert.True(Object.FindObjectOfType<Drop>().outOfSpace);
        // Ten single removals drain slot 0 alone, since each unit comes from the first coal stack.
        for (int i = 0; i < 10; i++) B.RemoveItem(s.coal);
        // Waiting alone does not pick the drop up; slot 0 is still empty after a second.
        Host.RunSeconds(1);
        Assert.Equal("empty", Stack(0));

        // The explicit gather retries the waiting drop, which now lands in the freed slot.
        Backpack.GatherResourcesFromPlayground();
        Host.RunSeconds(1);
        Assert.Equal("Iron Ore x1", Stack(0));
    }

    [Fact]
    public void SavedSlotsLoadBackAndAnUnknownItemLeavesItsSlotEmpty()
    {
        s = Scene();
        B.AddItem(s.coal, 7, out _);
        B.AddItem(s.iron, 4, out _);
        B.PreSaveSlots();
        List<SlotData> saved = LoadingData.slotData;
        // One record per slot, with empty slots written as (0, 0, 0).
        Assert.Equal(B.slots.Count, saved.Count);
        Assert.Equal((1, Coal, 7), (saved[0].slotId, saved[0].itemId, saved[0].count));
        Assert.Equal((0, 0, 0), (saved[2].slotId, saved[2].itemId, saved[2].count));

        // An extra record for slot id 3 with unknown item 99; after the reload slot 2 still shows
        // empty.
        saved.Add(new SlotData(3, 99, 5));
        Host.Reset();
        LoadingData.slotData = saved;
        s = Scene();
        Assert.Equal(new[] { "Coal x7", "Iron x4", "empty" }, new[] { Stack(0), Stack(1), Stack(2) });
        Assert.True(B.slots[1].item.imageGO.gameObject.activeSelf);
        Assert.False(B.slots[2].item.imageGO.gameObject.activeSelf);

        // Reloading with one record changes only slot 1 and leaves slot 2 holding Iron x4.
        LoadingData.slotData = new List<SlotData> { new SlotData(1, Ore, 2) };
        B.LoadSlots();
        Assert.Equal(new[] { "Iron Ore x2", "Iron x4" }, new[] { Stack(0), Stack(1) });
        Assert.Equal("2", B.slots[0].item.textGO.text);
    }

    [Fact]
    public void PanelClosesOnlyWhileMiningIsOnAndStaysOpenWhileFixed()
    {
        s = Scene();
        Vector3 open = B.transform.localPosition;
        Toggle mining = GUIManager.Instance.miningToggle;
        // With mining off the toggle leaves the panel open.
        mining.isOn = false;
        B.ShowHideInventory();
        Assert.False(Backpack.isHidden);

        mining.isOn = true;
        B.ShowHideInventory();
        Assert.True(Backpack.isHidden);
        // Hiding moves the panel to y 1600.
        Assert.Equal(1600, B.transform.localPosition.y);

        B.InventoryIsFull();
        // Showing again puts back the stored open position and stops the full-inventory blink.
        B.ShowHideInventory();
        Assert.Equal(open, B.transform.localPosition);
        Assert.False(B.inventoryButtonRed.isBlinking);

        B.Unfix();
        // Fix forces the panel open and locks the button; Unfix brings back the hidden state and
        // the button.
        B.Fix();
        Assert.False(Backpack.isHidden);
        Assert.False(B.inventoryButton.interactable);
        B.Unfix();
        Assert.True(Backpack.isHidden);
        Assert.True(B.inventoryButton.interactable);
    }

    [Fact]
    public void DraggingMergesUpToMaxStackSwapsOtherItemsAndMovesToAnEmptySlot()
    {
        Load((1, Coal, 7), (2, Coal, 5), (3, Iron, 4));
        Host.Drag(Go(0), Go(1));
        // 7 dropped on 5 fills the target to the stack limit of 10 and leaves 2 behind.
        Assert.Equal(new[] { "Coal x2", "Coal x10" }, new[] { Stack(0), Stack(1) });
        // Different items swap places.
        Host.Drag(Go(2), Go(0));
        Assert.Equal(new[] { "Iron x4", "Coal x2" }, new[] { Stack(0), Stack(2) });
        Host.Drag(Go(0), Go(4));
        Assert.Equal(new[] { "empty", "Iron x4" }, new[] { Stack(0), Stack(4) });
        // Moving into empty slot 4 writes its record under id 5, while the emptied slot's record
        // gets item id -1, unlike the 0 that PreSaveSlots writes.
        Assert.Equal((Iron, 4), (SlotMB.GetLoadDataById(5).itemId, SlotMB.GetLoadDataById(5).count));
        Assert.Equal(-1, SlotMB.GetLoadDataById(1).itemId);

        // A flick that leaves the source before any drag step hovers a slot moves nothing.
        PointerEventData flick = new PointerEventData();
        // No pointer passes over another slot between begin and end, so nothing has a target.
        B.slots[2].OnBeginDrag(flick);
        B.slots[2].OnDrag(flick);
        B.slots[2].OnEndDrag(flick);
        Assert.Equal(new[] { "Coal x2", "Iron x4" }, new[] { Stack(2), Stack(4) });
    }

    [Fact]
    public void TrashTakesTheWholeStackInPlaceOfWhatItHeldAndTheProductSlotIsNeverATarget()
    {
        Load((1, Coal, 7), (2, Iron, 4), (103, Iron, 1));
        SlotMBTrash trash = DemoScene.Slot<SlotMBTrash>("Trash", B.transform);
        // An id of its own for the trash slot, apart from the backpack's ids.
        trash.id = 50;
        Host.RunFrames(1);

        Host.Click(Go(1));
        // The smelter product slot refuses the drop, so both stacks stay as they were.
        Host.Drag(Go(1), s.smelter.product.gameObject);
        Assert.Equal(new[] { "Iron x4", "Iron x1" }, new[] { Stack(1), Stack(s.smelter.product) });

        Host.Drag(Go(0), trash.gameObject);
        Host.Drag(Go(1), trash.gameObject);
        // Each stack dropped on the trash replaces what the trash held, so after coal and then
        // iron it holds Iron x4 and both sources are empty.
        Assert.Equal(new[] { "empty", "empty", "Iron x4" }, new[] { Stack(0), Stack(1), Stack(trash) });
    }

    [Fact]
    public void ACraftSlotTakesOnlyItsOwnItemAndOnlyUpToItsCount()
    {
        Load((1, Iron, 7), (2, Coal, 5));
        SlotMBCraft[] craft = CraftSlots(AbilityType.maximumHp);
        Host.Drag(Go(1), craft[0].gameObject);
        // Coal is refused and the craft slot keeps showing its own item at a count of 0.
        Assert.Equal(new[] { "Coal x5", "Iron x0" }, new[] { Stack(1), Stack(craft[0]) });

        Host.Drag(Go(0), craft[0].gameObject);
        // Of 7 iron only the 2 the recipe needs move; 5 stay, and the text turns green at 2/2.
        Assert.Equal(new[] { "Iron x5", "Iron x2" }, new[] { Stack(0), Stack(craft[0]) });
        Assert.Equal("<color=#00ff00ff>2/2</color>", craft[0].item.textGO.text);
        Assert.Equal(2, SlotMB.GetLoadDataById(craft[0].id).count);
    }

    [Fact]
    public void ClickingASlotShowsItsHintAndHandsItToAddResourcesAndAnEmptySlotClearsTheHint()
    {
        Load((1, Coal, 4));
        // Set so the hint's spawn-wave text can be checked.
        s.coal.spawnWave = 3;
        Host.Click(Go(0));
        Assert.Same(B.slots[0].transform, B.secondSelector.transform.parent);
        Assert.Equal(("Coal. Fuel for the smelter.", "3"), (B.hint.text, B.hintSpawnWave.text));
        // The button fills the selected stack from 4 up to the stack limit of 10.
        Host.Click(AddResourcesButton.Instance.gameObject);
        Assert.Equal("Coal x10", Stack(0));

        Host.Click(Go(1));
        Assert.Equal(("", ""), (B.hint.text, B.hintSpawnWave.text));
    }

    [Fact]
    public void SettingToolsOrGoldRefreshesEveryCounterSavesAndRaisesOnChangeAndBuyingSpendsOnlyWhatIsThere()
    {
        s = Scene();
        // A second tools counter, so both counters must refresh together.
        ToolsCounter tools = DemoScene.Make("Tools2", null, typeof(TextMeshProUGUI), typeof(ToolsCounter)).GetComponent<ToolsCounter>();
        int changes = 0;
        UnityAction changed = () => changes++;
        ToolsCounter.OnChange.AddListener(changed);
        GoldCounter.OnChange.AddListener(changed);
        ToolsCounter.Tools = 50;
        GoldCounter.Gold = 70;
        ToolsCounter.OnChange.RemoveListener(changed);
        GoldCounter.OnChange.RemoveListener(changed);
        Assert.Equal(("50,50", "70"), (Text<ToolsCounter>(), Text<GoldCounter>()));
        Assert.Equal((50, 70), (LoadingData.levelData.tools, LoadingData.levelData.gold));
        // One change event for each of the two setters.
        Assert.Equal(2, changes);

        // 50 covers 30, leaving 20; the second call finds 20 too little, returns false and spends
        // nothing.
        Assert.True(tools.EnoughMoneyForBuying(30));
        Assert.False(tools.EnoughMoneyForBuying(30));
        Assert.Equal(20, LoadingData.levelData.tools);
        Assert.Equal("20,20", Text<ToolsCounter>());
    }

    [Fact]
    public void YouGotPanelOpensWithAPlusLineForEachPositiveReward()
    {
        YouGotPanel you = DemoScene.Make<YouGotPanel>("YouGot", null);
        you.panel = DemoScene.Make("Window", you.transform);
        you.panel.SetActive(false);
        you.gold = DemoScene.Make<TextMeshProUGUI>("Gold", you.panel.transform);
        you.tools = DemoScene.Make<TextMeshProUGUI>("Tools", you.panel.transform);
        you.goldImage = DemoScene.Make("GoldImage", you.panel.transform);
        you.toolsImage = DemoScene.Make("ToolsImage", you.panel.transform);
        YouGotPanel.instance.Gold = 500;
        YouGotPanel.instance.Tools = 0;
        // Setting Gold opens the panel on its own.
        Assert.True(you.panel.activeSelf);
        Assert.Equal("+500", you.gold.text);
        // A zero amount hides its line's image.
        Assert.Equal((true, false), (you.goldImage.activeSelf, you.toolsImage.activeSelf));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SlotForDropDShowsItsItemAndAtZeroDimsOrClearsIt(bool leave)
    {
        DropD iron = DemoScene.Item(Iron, "Iron", 10, "tips.iron");
        GameObject go = DemoScene.Make("ForDropD", null);
        TextMeshProUGUI text = DemoScene.Make<TextMeshProUGUI>("Count", go.transform);
        Image image = DemoScene.Make<Image>("Image", go.transform);
        SlotForDropD slot = go.AddComponent<SlotForDropD>();
        slot.leaveDropDIfCountIsZero = leave;
        slot.SetDropD(iron, 3);
        // The count is written as text, the item's sprite is shown, and the text is visible.
        Assert.Equal(("3", iron.sprite, true), (text.text, image.sprite, text.gameObject.activeSelf));

        slot.AddDropD(-3);
        Assert.False(text.gameObject.activeSelf);
        // At zero the count text hides; when the slot keeps its item the icon stays at half alpha,
        // otherwise the item is cleared and the icon hidden.
        Assert.Equal((leave ? iron : null, leave, leave ? 0.5f : 1f), (slot.Dropd, image.gameObject.activeSelf, image.color.a));
        slot.AddDropD(2);
        // Adding to a cleared slot does nothing, so the count stays 0.
        Assert.Equal(leave ? 2 : 0, slot.Count);
    }
}
