/*
 * Tracks a rage meter on a UniversalBar that fills by one point per three-hit combo. It lets the
 * player activate rage once the bar is full. The value is saved in level data. Wave, restart and
 * shoot events reset combos, re-check readiness or lock the activation button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class RageController : MonoBehaviour {

    public static RageController instance;
    /// <summary>
    /// While true, combos stop adding rage. It is cleared only by activation or restart.
    /// </summary>
    public bool rageRdyToUse;
    /// <summary>
    /// True from activation until the next wave or restart.
    /// </summary>
    public bool tankRaged;
    public GameObject panel;
    public GameObject vfxForButton;
    public Button activationButton;
    public UniversalBar bar;
    public GameObject turretVfx;
    /// <summary>
    /// Fired each time CheckIfRdy finds the bar full, which can happen more than once per fill.
    /// </summary>
    public static UnityEvent onRageIsFilled = new UnityEvent();
    /// <summary>
    /// Number of Combo calls needed per rage point.
    /// </summary>
    const int combo = 3;
    int currentCombo;
    public TextMeshPro comboText;
    public BlinkSinusoidUI blink;

    private void Awake()
    {
        comboText.text = "x" + combo.ToString();
        instance = this;
        EventManager.OnNextWave.AddListener(OnNewWave);
        EventManager.OnNextWave.AddListener(CheckIfRdy);
        EventManager.OnRestart.AddListener(OnRestart);
        // Shooting locks the button. It unlocks again through CheckIfRdy on the next wave, or when
        // rage changes while the turret reloads.
        EventManager.OnShoot.AddListener(BlockButton);
    }

    void Start () {
        SetRageValue(SaveLoad.LoadingData.levelData.rage);
        CheckIfRdy();
    }

    void SetRageValue(float value)
    {
        bar.SetValue(value);
        // The value is read back from the bar before saving, so the saved rage matches what the
        // bar actually holds.
        SaveLoad.LoadingData.levelData.rage = (int)bar.Value;
        SetRage(bar.Value >= bar.maxValue);
        // Readiness is re-checked mid-wave only while the turret is reloading; otherwise it waits
        // for the next wave.
        if(Turret.Instance.turretState == TurretState.reloading)
        {
            CheckIfRdy();
        }
    }

    public void SetRage(bool value)
    {
        vfxForButton.SetActive(value);
    }

    /// <summary>
    /// Only ever sets readiness. Clearing it is left to ActivateRage and OnRestart.
    /// </summary>
    void CheckIfRdy()
    {
        if (bar.Value >= bar.maxValue)
        {
            onRageIsFilled.Invoke();
            rageRdyToUse = true;
            activationButton.interactable = true;
        }
    }

    public void Combo()
    {
        // Example: the third call resets the count to 0, adds one rage point if the bar is not
        // already full, and spawns the combo effect at the last destroyed block.
        currentCombo++;
        if(currentCombo >= combo)
        {
            currentCombo = 0;
            if (!rageRdyToUse)
            {
                RageUp();
                Instantiate(SamplesHolder.instance.comboSample, BlockMB.lastDestroyedBlockPosition, Quaternion.identity).SetActive(true);
            }
            // The x3 popup, the grandparent of comboText, is cloned on every completed combo, even
            // when rage is full, shifted 10 units back along z.
            Instantiate(comboText.transform.parent.parent.gameObject, BlockMB.lastDestroyedBlockPosition + Vector3.back * 10, comboText.transform.parent.parent.rotation).SetActive(true);
        }
    }

    void OnRestart()
    {
        // Rage is reset on restart only after the rage-used window has been shown; until then rage
        // carries over.
        if (OneTimeWindow.WasShown(OneTimeWindow.WindowType.rageUsed))
        {
            SetRageValue(0);
            currentCombo = 0;
            turretVfx.SetActive(false);
            tankRaged = false;
            rageRdyToUse = false;
            activationButton.interactable = false;
        }
    }

    void OnNewWave()
    {
        currentCombo = 0;
        turretVfx.SetActive(false);
        tankRaged = false;
    }

    public void ActivateRage()
    {
        // Empties the bar and locks the button until the next fill.
        rageRdyToUse = false;
        tankRaged = true;
        SetRageValue(0);
        turretVfx.SetActive(true);
        activationButton.interactable = false;
    }

    public void RageUp()
    {
        SetRageValue(bar.Value + 1);
        blink.StartBlink();
    }

    public void BlockButton()
    {
        activationButton.interactable = false;
    }
}
