/*
 * Runs one smelter with ore, fuel and product slots. Run checks that the ore has a product, the
 * product slot has room for it and there is enough ore and fuel, then starts a timer; Update
 * counts it down and, at zero, turns ore and fuel into product, saves all three slots and calls
 * Run again to chain the next batch. Slot handlers call Interrupt and Run when contents change,
 * and IsChanged compares against the items seen at the last Run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class SmelterGO : MonoBehaviour {
    public static SmelterGO instance;
    public static UnityEngine.Events.UnityEvent OnOreSmelted = new UnityEngine.Events.UnityEvent();
    public Transform SmelterPanel;

    public int id;
    /// <summary>
    /// Turning on shows the effect at once; turning off hides it a second later only if still not
    /// burning, so a quick restart keeps it visible.
    /// </summary>
    public bool Burning {
        get {
            return burning;
        }
        set {
            burning = value;
            if (value) {
                burningVfx.SetActive(true);
                StopCoroutine(StopVfx());
            }
            else {
                StartCoroutine(StopVfx());
            }
        }
    }
    public SlotMB ore;
    public SlotMB fuel;
    public SlotMBProduct product;
    public TextMeshProUGUI timerUI;

    public GameObject burningVfx;

    float burnTime = 6f;

    DropD lastOreDropD;
    DropD lastFuelDropD;



    bool burning = false;
    float timer;


    IEnumerator StopVfx() {
        yield return new WaitForSeconds(1f);
        burningVfx.SetActive(burning);
    }

    private void OnEnable() {
        Init();
    }

    /// <summary>
    /// Slot ids come from the smelter id, e.g. id 10 gives 11, 12 and 13, so smelter ids must lie
    /// at least 3 apart to keep save entries separate.
    /// </summary>
    void Init() {
        instance = this;
        ore.id = this.id + 1;
        fuel.id = this.id + 2;
        product.id = this.id + 3;
    }
    void Awake() {
        openedPos = SmelterPanel.transform.position;
        Init();
    }

    Vector3 openedPos;

    /// <summary>
    /// Hides the panel by moving it far off screen rather than deactivating anything, so the
    /// smelter keeps updating.
    /// </summary>
    public void SetActive(bool value) {
        if (value) {
            SmelterPanel.transform.position = openedPos;

        }
        else {
            SmelterPanel.transform.position = new Vector3(-1000, -1000, -1000);
        }
    }

    private void Update() {
        if (Burning) {
            if (ore.item.dropD == null || fuel.item.dropD == null) {
                Interrupt();
                return;
            }

            // Batch done: a roll of 0 to 100 below the luckyMelting value yields two products
            // instead of one; a value of 25 succeeds on 25 of 101 rolls.
            if (timer <= 0) {
                product.item.TurnOn();
                product.item.dropD = ore.item.dropD.product;
                if (Random.Range(0, 101) < AbilitiesHolder.Instance.GetValue(AbilityType.luckyMelting)) {
                    product.item.count++;
                    product.item.count += 1; //increase items count on 2, shows first thing in return when you buy the ability
                }
                else {
                    product.item.count += 1;
                }
                SoundManager.Instance.PlaySoundOneShot(SoundManager.SoundTheme.productReady, SoundManager.SoundTheme.productReadyVolume);

                // Costs come from the ore's data, e.g. 5 ore with oreCountForProduct 2 leaves 3; a
                // slot brought to exactly 0 is cleared below.
                ore.item.count -= ore.item.dropD.oreCountForProduct;
                fuel.item.count -= ore.item.dropD.fuelPowerForProduct;

                ore.item.UpdateItemVisual();
                fuel.item.UpdateItemVisual();
                product.item.UpdateItemVisual();

                if (ore.item.count == 0) {
                    ore.item.dropD = null;
                    ore.item.TurnOff();
                }
                if (fuel.item.count == 0) {
                    fuel.item.dropD = null;
                    fuel.item.TurnOff();
                }

                ore.SaveSlot();
                fuel.SaveSlot();
                product.SaveSlot();

                Interrupt();
                OnOreSmelted.Invoke();
                Run();
            }
            else {
                // Countdown is scaled by the booster speed, ten times faster in testing.
                if (TestingScript.testing) {
                    timer -= 10f * Time.deltaTime * SmelterBooster.instance.speed;
                }
                else {
                    timer -= Time.deltaTime * SmelterBooster.instance.speed;
                }
            }
            timerUI.text = timer.ToString("0.0");
        }
    }

    public bool IsChanged() {
        return lastOreDropD != ore.item.dropD || lastFuelDropD != fuel.item.dropD;
    }

    /// <summary>
    /// Burning stops and the timer is zeroed; Run must follow to start again.
    /// </summary>
    public void Interrupt() {
        Burning = false;
        timer = 0;
        timerUI.text = timer.ToString("0.0");
    }

    /// <summary>
    /// Records the current ore and fuel for IsChanged and advances the tutorial on matching items;
    /// a burn that is already running keeps its timer.
    /// </summary>
    public void Run() {
        lastOreDropD = ore.item.dropD;
        lastFuelDropD = fuel.item.dropD;

        if (TutorialManager.Instance != null) {
            if (HandCursor.Instance.index == 2 && fuel.item.dropD != null && fuel.item.dropD.title == "Coal") {
                TutorialManager.Instance.UpState();
            }
            if (HandCursor.Instance.index == 3 && HandCursor.Instance.gameObject.activeInHierarchy && ore.item.dropD != null && ore.item.dropD.title == "Iron Ore") {
                TutorialManager.Instance.gameObject.GetComponent<OnOreSmelted>().enabled = true;
                HandCursor.Instance.gameObject.SetActive(false);
            }
        }

        if (ore.item.dropD != null && ore.item.dropD.product != null) { // Can burn
            if (product.item.dropD != null) { // Проверка на то, готов ли уже product или нет
                if (product.item.count >= product.item.dropD.MaxStack || product.item.dropD != ore.item.dropD.product) {
                    return;
                }
            }
            if (fuel.item.dropD != null) {
                if (fuel.item.dropD.fuelPower > 0 && fuel.item.count >= ore.item.dropD.fuelPowerForProduct && ore.item.count >= ore.item.dropD.oreCountForProduct) {
                    if (!Burning) { // Burn
                        Burning = true;

                        if (TutorialManager.Instance != null) {
                            // Tutorial batches take 1 second instead of smeltTime.
                            timer = 1;
                        }
                        else {
                            timer = ore.item.dropD.smeltTime;
                        }
                    }
                }
            }
        }
    }
}
