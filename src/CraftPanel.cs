/*
 * Builds and refreshes the crafting panel for the ability slot selected in ASlots.instance.aSlot.
 * MakeSlots clears the old requirement slots and can play level-up feedback. If the ability slot
 * is available and the panel is active, it starts a coroutine that waits for the end of the frame,
 * spawns one SlotMBCraft per requirement in a centred row, and fills the texts.
 * CheckIfAllSlotsIsDone levels the ability up once every slot reports done, and AutoFill moves
 * backpack items into the slots. slots and slotsGO grow together and are cleared together by
 * DestroyAllSlots.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CraftPanel : MonoBehaviour
{
    public static CraftPanel instance;

    [Header("Texts:")]
    public TextMeshProUGUI header;
    public TextMeshProUGUI body;
    public TextMeshProUGUI currentLevelValue;
    public TextMeshProUGUI nextLevelValue;
    public GameObject arrow;

    public AbilitieTreeSlot firstSelectedAbility;

    public Transform textSpawnerPosition;
    public GameObject textSpawner;

    private SpriteRenderer panelForSlots;
    public int ready;
    public Transform selector;
    public Transform levelUpVFX;
    public GameObject slotSample;

    public List<GameObject> slotsGO = new List<GameObject>();
    public List<SlotMBCraft> slots = new List<SlotMBCraft>();

    public Color blockedSlotColor = Color.black;

    public static AbilityType leveledUpAbility;
    private AbilitieTreeSlot[] abilities;
    private LanguageJson headerJson;
    private LanguageJson bodyJson;
    public Button AutoFillButton;
    public Button questButton;
    public const int maxSlots = 4;
    public float xSize = 0.5f;
    public float ySize = 0.5f;

    /// <summary>
    /// Publishes the static instance and hides the slot background, which comes from the first
    /// SpriteRenderer among the children, until slots exist.
    /// </summary>
    private void Awake()
    {
        CraftPanel.instance = this;
        this.panelForSlots = base.GetComponentInChildren<SpriteRenderer>();
        this.panelForSlots.enabled = false;
        this.selector.gameObject.SetActive(false);
    }

    /// <summary>
    /// Falls back to the ballsCount ability when nothing is selected yet, then clicks the slot so
    /// the panel shows it.
    /// </summary>
    void Start()
    {
        if (ASlots.instance.aSlot == null)
        {
            ASlots.instance.aSlot = ASlots.GetASlot(AbilityType.ballsCount);
        }

        ASlots.instance.aSlot.Click();

        EventManager.OnPlayerLevelUp.AddListener(ASlots.CheckAllAvailability);
    }

    /// <summary>
    /// Clicks the selected ability's slot again when the panel is shown, because MakeSlots only
    /// starts the spawning coroutine while the panel is active and enabled.
    /// </summary>
    private void OnEnable()
    {
        if (ASlots.instance != null && ASlots.instance.aSlot != null)
        {
            ASlots.GetASlot(ASlots.instance.aSlot.craftDLevels).Click();
        }
    }

    public void MakeSlots(CraftD craftD, int level, bool isLevelingUp)
    {
        this.AutoFillButton.gameObject.SetActive(false);

        EventManager.OnAbilityChanged.Invoke();

        if (isLevelingUp)
        {
            levelUpVFX.gameObject.SetActive(true);
            leveledUpAbility = craftD.abilityType;

            EventManager.OnAbilityLevelUp.Invoke();

            // The level-up sound is skipped at level 0.
            if (level > 0)
            {
                SoundManager.Instance.PlaySoundOneShot(SoundManager.SoundTheme.CraftLevelUp, SoundManager.SoundTheme.CraftLevelUpVolume);
            }
        }

        DestroyAllSlots();

        // StartCoroutine cannot run on an inactive object, so slots are built only when the
        // ability is available and the panel is enabled.
        if (ASlots.GetASlot(craftD).IsAvailable && isActiveAndEnabled)
        {
            StartCoroutine(NextFrame(craftD, level, isLevelingUp));
        }
    }

    /// <summary>
    /// Reconciles the existing slots with the current requirements of the selected ability. If the
    /// counts differ, the whole row is rebuilt. Otherwise only slots whose item differs get the new
    /// item, with the count reset to 0 and saved.
    /// </summary>
    public void NewVersionCraftResolve()
    {
        CraftD craftD = AbilitiesHolder.Instance.ReturnCrafDByAbType((AbilityType)ASlots.instance.aSlot.aData.idIndex);

        if (slots.Count != craftD.requirements.Length)
        {
            DestroyAllSlots();
            MakeSlots(craftD, ASlots.instance.aSlot.aData.level, false);

            print("CraftD resolved. Was differentLength");
        } else
        {
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots[i].item.dropD != craftD.requirements[i].dropD)
                {
                    slots[i].item.PutDropD(craftD.requirements[i].dropD);
                    slots[i].item.count = 0;
                    slots[i].SaveSlot();

                    print("CraftD resolved. DropD changed");
                }
            }
        }
    }

    /// <summary>
    /// Clears both lists after destroying the objects, so indexes in slots and slotsGO stay paired.
    /// The auto-fill button is hidden even when slotsGO is null.
    /// </summary>
    public void DestroyAllSlots()
    {
        if (slotsGO != null)
        {
            panelForSlots.enabled = false;

            foreach (GameObject item in slotsGO)
            {
                DestroyObject(item);
            }

            slots.Clear();
            slotsGO.Clear();
        }

        AutoFillButton.gameObject.SetActive(false);
    }

    IEnumerator NextFrame(CraftD craftD, int level, bool isLevelingUp)
    {
        yield return new WaitForEndOfFrame();

        // The last level has no further craft. With maximumLevels 5, levels 0 to 3 get slots,
        // while level 4 gets only the text.
        if (level < craftD.maximumLevels - 1)
        {
            AutoFillButton.gameObject.SetActive(true);
            for (int i = 0; i < craftD.requirements.Length; i++)
            {
                // On a level up, the saved data for each slot id is reset to zero and pointed at
                // the new requirement's item before the slot is spawned and loads it.
                if (isLevelingUp)
                {
                    int id = AbilitieTreeSlot.IDFormulaForSlots(ASlots.instance.aSlot.aData.idIndex, i);

                    SlotMB.GetLoadDataById(id).count = 0;
                    SlotMB.GetLoadDataById(id).itemId = craftD.requirements[i].dropD.id;
                }

                // Centres the row on the panel. With 3 requirements, i - 1.5 + 0.5 gives offsets
                // -1, 0 and 1. With 2 requirements it gives -0.5 and 0.5, each multiplied by
                // localScale.x.
                Vector3 spawnPos = new Vector3(transform.position.x + transform.localScale.x * (i - craftD.requirements.Length * 0.5f + 0.5f), transform.position.y, transform.position.z);
                GameObject newSlot = Instantiate(slotSample, spawnPos, Quaternion.identity, transform);

                slotsGO.Add(newSlot);

                SlotMBCraft craftSlotMB = newSlot.GetComponent<SlotMBCraft>();
                slots.Add(craftSlotMB);
                craftSlotMB.item.TurnOn();
                craftSlotMB.number = i;
                craftSlotMB.countForCraft = craftD.requirements[i].Count(level);
                craftSlotMB.aSlot = ASlots.instance.aSlot;
                craftSlotMB.id = AbilitieTreeSlot.IDFormulaForSlots(craftSlotMB.aSlot.aData.idIndex, i);

                craftSlotMB.CheckIfDone();
            }

            // The background width is the requirement count plus xSize. For example, 3 + 0.5 gives
            // 3.5.
            panelForSlots.size = new Vector2(craftD.requirements.Length + xSize, ySize);
        }
        MakeText();
    }

    public void MakeText()
    {
        // LanguageJson components are looked up once and cached.
        if (headerJson == null)
        {
            headerJson = header.GetComponent<LanguageJson>();
        }

        if (bodyJson == null)
        {
            bodyJson = body.GetComponent<LanguageJson>();
        }

        if (ASlots.instance.aSlot != null)
        {
            headerJson.PutStringID(ASlots.instance.aSlot.craftDLevels.header);
            bodyJson.PutStringID(ASlots.instance.aSlot.craftDLevels.body);

            int outputValue = ASlots.instance.aSlot.craftDLevels.outputValue;
            arrow.SetActive(true);

            // At level 0 the raw outputValue is shown. Later levels take the value from
            // AbilitiesHolder.
            if (ASlots.instance.aSlot.aData.level == 0)
            {
                currentLevelValue.text = outputValue.ToString() + " " + ASlots.instance.aSlot.craftDLevels.unit;
            }
            else
            {
                currentLevelValue.text = AbilitiesHolder.Instance.GetValue(ASlots.instance.aSlot.craftDLevels.abilityType) + " " + ASlots.instance.aSlot.craftDLevels.unit;
            }

            // At the final level (maximumLevels - 1) no next value exists, so "Max" is shown.
            if (ASlots.instance.aSlot.aData.level == ASlots.instance.aSlot.craftDLevels.maximumLevels - 1)
            {
                nextLevelValue.text = "Max";
            }
            else
            {
                nextLevelValue.text = AbilitiesHolder.Instance.GetValue(ASlots.instance.aSlot.craftDLevels.abilityType, ASlots.instance.aSlot.aData.level + 1) + " " + ASlots.instance.aSlot.craftDLevels.unit;
            }
        }
    }

    /// <summary>
    /// Returns at the first unfinished slot, so LevelUp is reached only when the last index is done
    /// too. With no slots, nothing happens.
    /// </summary>
    public void CheckIfAllSlotsIsDone()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            if (!slots[i].isDone)
            {
                return;
            }

            if (i == slots.Count - 1)
            {
                ASlots.instance.aSlot.LevelUp(true);
            }
        }
    }

    public void AutoFill()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            for (int j = 0; j < Backpack.instance.slots.Count; j++)
            {
                // && binds tighter than ||, so a backpack slot is skipped only when either slot is
                // null, or when the craft slot already has enough and the backpack slot is empty.
                if (Backpack.instance.slots[j] == null || slots[i] == null || slots[i].item.count >= slots[i].countForCraft && Backpack.instance.slots[j].item.dropD == null)
                {
                    continue;
                }

                // Inventory, product and trash slots are always used as sources. Smelter slots are
                // used only while they hold an item.
                if (Backpack.instance.slots[j].GetType() == typeof(SlotMBInventory) || Backpack.instance.slots[j].GetType() == typeof(SlotMBProduct) || Backpack.instance.slots[j].GetType() == typeof(SlotMBTrash) || (Backpack.instance.slots[j].GetType() == typeof(SlotMBSmelter) && Backpack.instance.slots[j].item.dropD != null))
                {
                    SlotMB.AddItemsForCraft(Backpack.instance.slots[j], slots[i]);

                    Backpack.GatherResourcesFromPlayground();

                    // A transfer can leave slots empty, so the loop stops before indexing into the
                    // cleared list.
                    if (slots.Count == 0)
                    {
                        return;
                    }
                }
            }
        }
    }
}
