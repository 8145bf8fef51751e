/*
 * Drives one inventory slot that holds a single child ItemMB: it loads and saves the slot's stack
 * in SaveLoad.LoadingData by slot id and handles clicks and drag-and-drop between slots. Two
 * shared selector objects in Backpack mark the drag source and target by being re-parented under
 * slots; OnBeginDrag puts both on the source, OnDrag moves the second onto the hovered slot, and
 * OnEndDrag compares their parents to choose between filling a craft slot, swapping, trashing or
 * merging. After any move, UpdateItemAndSlot re-reads the child item and writes the save entry,
 * and subclasses override it to react.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class SlotMB : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IDropHandler, IPointerClickHandler {
    /// <summary>
    /// Last clicked stack, shared by all slots and handed to AddResourcesButton on each slot
    /// update.
    /// </summary>
    public static ItemMB SelectedItem = null;
    public ItemMB item;
    public int id;
    /// <summary>
    /// Static gate for OnBeginDrag and OnDrag; OnEndDrag still runs when it is false.
    /// </summary>
    public static bool dragEnabled = true;

    /// <summary>
    /// Raised at the end of every drag, whatever the drop target.
    /// </summary>
    public static UnityEvent TryToPutOresFromPlayground = new UnityEvent();

    /// <summary>
    /// Finds the saved entry with this slot id, first appending a zeroed one if none exists;
    /// because SlotData is a class, callers edit the list entry itself.
    /// </summary>
    public static SlotData GetLoadDataById(int slotId) {
        if (!SaveLoad.LoadingData.slotData.Exists(item => item.slotId == slotId)) {
            SaveLoad.LoadingData.slotData.Add(new SlotData(slotId, 0, 0));
        }
        return SaveLoad.LoadingData.slotData.Find(item => item.slotId == slotId);
    }

    /// <summary>
    /// The saved item id is looked up in Backpack's database; if nothing matches, the count is
    /// forced to 0 so a stale count is not restored.
    /// </summary>
    public void LoadSlot() {
        SlotData loadData = GetLoadDataById(id);
        item.dropD = Backpack.instance.GetItemInDataBase(loadData.itemId);
        item.count = item.dropD != null ? GetLoadDataById(id).count : 0;

        if (item.count > 0 && item.dropD != null) {
            item.TurnOn();
        }
        item.UpdateItemVisual();
    }

    /// <summary>
    /// An empty slot is stored as count 0 with item id -1.
    /// </summary>
    public void SaveSlot() {
        if (GetLoadDataById(id) != null) {
            if (item.dropD == null) {
                GetLoadDataById(id).count = 0;
                GetLoadDataById(id).itemId = -1;
            }
            else {
                GetLoadDataById(id).count = item.count;
                GetLoadDataById(id).itemId = item.dropD.id;
            }
        }
    }

    /// <summary>
    /// Binds the child ItemMB before any Start runs, since LoadSlot and the drag handlers all go
    /// through item.
    /// </summary>
    public virtual void Awake() {
        item = this.transform.GetComponentInChildren<ItemMB>();
        item.slot = this;
    }

    public virtual void Start() {
        if (!Backpack.instance.slots.Contains(this)) {
            Backpack.instance.slots.Add(this);
        }
        
        // Slot ids key the saved entries, so slots sharing an id read and write the same entry.
        if (id == 0) MonoBehaviour.print("WARNING SLOT ID =0");
        LoadSlot();
    }

    /// <summary>
    /// Re-reads the child item because swaps re-parent ItemMBs between slots; callers must finish
    /// moving items first so the save matches the new child.
    /// </summary>
    public virtual void UpdateItemAndSlot() {
        if (this.gameObject) item = this.transform.GetComponentInChildren<ItemMB>();
        if (item != null) { 
            item.slot = this;
        }
        AddResourcesButton.Instance.SetItem(SelectedItem);
        SaveSlot();
    }

    public virtual void OnDrop(PointerEventData eventData) {

    }
    /// <summary>
    /// Dragging a non-empty slot puts both selectors on it, shows the floating ItemChaser copy,
    /// dims the source to half alpha and shows the hint and spawn wave; the pickup sound plays even
    /// for an empty slot.
    /// </summary>
    public virtual void OnBeginDrag(PointerEventData eventData) {
        if (dragEnabled) {

            SoundManager.Instance.PlaySound(SoundManager.SoundTheme.slotTake, SoundManager.SoundTheme.BackPackSlotVolume);

            if (this.item.count > 0) {
                Backpack.instance.firstSelector.SetActive(true);

                MakeParent(Backpack.instance.firstSelector.transform, this.transform);
                // The second selector starts on the source too, so a release over no slot moves nothing.
                MakeParent(Backpack.instance.secondSelector.transform, this.transform);

                ItemChaser.instance.gameObject.SetActive(true);
                item.imageGO.color = new Color(1, 1, 1, 0.5f);
                item.textGO.color = new Color(1, 1, 1, 0.5f);

                Backpack.instance.hint.text = LanguageJson.GetString(item.dropD.inventoryTips);
                Backpack.instance.hintSpawnWave.text = item.dropD.spawnWave.ToString();
            }
        }
    }
    public virtual void OnDrag(PointerEventData eventData) {
        if (dragEnabled) {
            // Every hovered SlotMB that is not IBlockDrop takes the second selector, so when
            // several are hovered the last one in the list wins.
            foreach (var hovered in eventData.hovered) {
                if (hovered.GetComponent<SlotMB>() != null && this.item.count > 0) {
                    if (hovered.GetComponent<SlotMB>() is IBlockDrop) {
                        continue;
                    }
                    MakeParent(Backpack.instance.secondSelector.transform, hovered.transform);
                }
            }

            if (this.item.count > 0) {
                ItemChaser.instance.itemMB.textGO.text = this.item.count.ToString();
                ItemChaser.instance.itemMB.imageGO.sprite = this.item.imageGO.sprite;

                ItemChaser.instance.gameObject.transform.position = new Vector3(Mouse.MouseWorldPos().x, Mouse.MouseWorldPos().y, 0);
            }
        }
    }
    /// <summary>
    /// Runs on the source slot: restores its look, hides ItemChaser and snaps the item back under
    /// this slot before acting on the target.
    /// </summary>
    public virtual void OnEndDrag(PointerEventData eventData) {

        SoundManager.Instance.PlaySound(SoundManager.SoundTheme.slotDrop, SoundManager.SoundTheme.BackPackSlotVolume);
        item.imageGO.color = Color.white;
        item.textGO.color = Color.white;

        ItemChaser.instance.gameObject.SetActive(false);
        MakeParent(item.transform, this.transform);

        TryToPutOresFromPlayground.Invoke();

        // Acts only when the selectors ended under different slots; releasing over no slot or over
        // the source leaves both on the source and nothing moves.
        if (this.item.count > 0 && Backpack.instance.firstSelector.transform.parent != Backpack.instance.secondSelector.transform.parent) { 

            // A craft slot target comes before every other rule; afterwards the second selector
            // returns to the source.
            SlotMBCraft slotCraft = second.slot.GetComponent<SlotMBCraft>();
            if (slotCraft != null) {
                AddItemsForCraft(first.slot, slotCraft);
                ParentSelectors(true);
                return;
            }

            // Different items, or a target stack already at MaxStack, swap places when the target
            // accepts swaps; a full target of the same item is swapped rather than merged.
            if (this.first.dropD != this.second.dropD || this.second.count == this.second.dropD.MaxStack) {
                if (this.second.slot.GetComponent<ISwitchableSlot>() != null) {
                    this.SwitchItems(this.first, this.second);
                    ParentSelectors();
                    return;
                }
            }
            // The trash receives the whole source stack, replacing whatever it held, and the
            // source is emptied before both slots save.
            if (this.second.slot.GetComponent<SlotMBTrash>() != null) {
                this.second.TurnOn();

                second.count = first.count;
                second.dropD = first.dropD;

                second.UpdateItemVisual();

                first.PutNullDropD();

                first.slot.UpdateItemAndSlot();
                second.slot.UpdateItemAndSlot();
                ParentSelectors();
                return;
            }
            // Same item with room left: units move across until the target is full or the source
            // is empty.
            if (this.first.dropD == second.dropD && second.dropD != null && second.count < second.dropD.MaxStack) {
                this.AddItems(this.first, this.second);
                ParentSelectors();
                MonoBehaviour.print("Adding");
            }
        }

    }

    /// <summary>
    /// The first selector moves onto the target so the selection follows the moved stack; the
    /// second is drawn last so it sits on top.
    /// </summary>
    public void ParentSelectors() {
        MakeParent(Backpack.instance.firstSelector.transform, Backpack.instance.secondSelector.transform.parent);
        Backpack.instance.secondSelector.transform.SetAsLastSibling();
    }

    /// <summary>
    /// The second selector returns to the source slot, leaving the selection there.
    /// </summary>
    public void ParentSelectors(bool reverted) {
        MakeParent(Backpack.instance.secondSelector.transform, Backpack.instance.firstSelector.transform.parent);
        Backpack.instance.secondSelector.transform.SetAsLastSibling();
    }

    public void ScaleItemWhileDrag() {
    }

    /// <summary>
    /// Both items move before either slot updates, so each slot finds only its new child when it
    /// re-reads and saves.
    /// </summary>
    public virtual void SwitchItems(ItemMB first, ItemMB second) {
        MakeParent(first.transform, Backpack.instance.secondSelector.transform.parent);
        MakeParent(second.transform, Backpack.instance.firstSelector.transform.parent);

        Backpack.instance.firstSelector.transform.parent.GetComponent<SlotMB>().UpdateItemAndSlot();
        Backpack.instance.secondSelector.transform.parent.GetComponent<SlotMB>().UpdateItemAndSlot();


    }

    /// <summary>
    /// Moves one unit per pass, stopping at the target's MaxStack or when the source runs out.
    /// Example: target 7 of MaxStack 10 and source 5 moves 3, leaving 2. An emptied source loses
    /// its item and hides its image and text.
    /// </summary>
    public virtual void AddItems(ItemMB firstItem, ItemMB secondItem) { //adding items //addItem
        for (int i = secondItem.count; i < secondItem.dropD.MaxStack; i++) {
            if (firstItem.count > 0) {
                firstItem.count--;
                secondItem.count++;

                firstItem.textGO.text = firstItem.count.ToString();
                secondItem.textGO.text = secondItem.count.ToString();

                if (firstItem.count == 0) {
                    firstItem.dropD = null;
                    firstItem.imageGO.gameObject.SetActive(false);
                    firstItem.textGO.gameObject.SetActive(false);
                }

                firstItem.slot.UpdateItemAndSlot();
                secondItem.slot.UpdateItemAndSlot();
            }
            else {
                break;
            }
        }
    }

    /// <summary>
    /// Tops the craft slot up to countForCraft from a slot with the same item. Example:
    /// countForCraft 5, craft slot at 2, source 10 moves 3 and leaves 7. Mismatched items change
    /// nothing.
    /// </summary>
    public static void AddItemsForCraft(SlotMB slotMB, SlotMBCraft craftSlotMB) {

        if (slotMB.item.dropD == craftSlotMB.item.dropD) {
            for (int i = craftSlotMB.item.count; i < craftSlotMB.countForCraft; i++) {
                if (slotMB.item.count > 0) {
                    slotMB.item.count--;
                    craftSlotMB.item.count++;
                }
            }
            slotMB.item.textGO.text = slotMB.item.count.ToString();
            craftSlotMB.item.UpdateItemVisual();
            craftSlotMB.CheckIfDone();

            if (slotMB.item.count == 0) {
                slotMB.item.dropD = null;
                slotMB.item.imageGO.gameObject.SetActive(false);
                slotMB.item.textGO.gameObject.SetActive(false);
            }
            slotMB.UpdateItemAndSlot();
            craftSlotMB.UpdateItemAndSlot();
        }
    }

    /// <summary>
    /// SetParent keeps the world position, so the position is then snapped onto the parent's.
    /// </summary>
    public static void MakeParent(Transform transformInput, Transform parentTransform) {
        transformInput.SetParent(parentTransform);
        transformInput.position = parentTransform.position;
    }

    /// <summary>
    /// A click on a filled slot selects it and shows its hint; clicking an empty slot only clears
    /// the hint texts.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData eventData) { //single LMB click
        if (item.count > 0) {
            MakeParent(Backpack.instance.firstSelector.transform, this.transform);
            MakeParent(Backpack.instance.secondSelector.transform, this.transform);

            Backpack.instance.hint.text = LanguageJson.GetString(item.dropD.inventoryTips);
            Backpack.instance.hintSpawnWave.text = item.dropD.spawnWave.ToString();

            SelectedItem = item;
            if (SelectedItem) {
                AddResourcesButton.Instance.SetItem(this.item);
            }
        }
        else {
            Backpack.instance.hint.text = string.Empty;
            Backpack.instance.hintSpawnWave.text = string.Empty;
        }

    }

    /// <summary>
    /// Resolved on each access from the selector parents, so they name whatever items sit under the
    /// source and target slots at that moment.
    /// </summary>
    private ItemMB first {
        get => Backpack.instance.firstSelector.transform.parent.GetComponentInChildren<ItemMB>();
    }
    private ItemMB second {
        get => Backpack.instance.secondSelector.transform.parent.GetComponentInChildren<ItemMB>();
    }
}
