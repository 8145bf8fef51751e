/*
 * Shows one charging weapon's state: its indicator is visible only while the weapon is available,
 * and a number counts the waves until it charges. Once the weapon is charged, the number is
 * replaced by an image and a glow. Start caches its parts, hides the glow, subscribes to the wave,
 * ability-shot and ability level-up events, and then refreshes once.
 */
using UnityEngine;
using TMPro;

public class TurretSpecialAttackIndicator : MonoBehaviour
{
    private GameObject indicator;
    public ChargingWeapon charginWeaponType;
    public TextMeshProUGUI text;
    public GameObject glow;
    public UnityEngine.UI.Image image;
    int value;
    public OneTimeWindow oneTimeWindow;

    // Start is called before the first frame update
    void Start()
    {
        oneTimeWindow = GetComponent<OneTimeWindow>();
        glow.SetActive(false);

        EventManager.OnNextWave.AddListener(UpdateIndicator);
        EventManager.OnShootAbility.AddListener(UpdateIndicator);
        EventManager.OnAbilityLevelUp.AddListener(UpdateIndicator);

        // The first child is the part that is toggled, so this object needs at least one child.
        indicator = transform.GetChild(0).gameObject;
        UpdateIndicator();
    }

    int Length => TurretSpecialAttacks.instance.specialAttacks.Length;



    void UpdateIndicator()
    {
        charginWeaponType.CheckAviability();
        indicator.SetActive(charginWeaponType.isAvailable);
        if (oneTimeWindow && charginWeaponType.isAvailable) oneTimeWindow.Open();

        int cycle = ChargingWeapon.cycle;
        int wavesPassed = LevelManager.WaveLevelsPassed;
        int queue = charginWeaponType.charginQueue;
        // C# keeps the sign of the left operand. With cycle 3, queue 5 and wavesPassed 4, value is
        // 3 + 1 = 4. With queue 2 and wavesPassed 4, -2 % 3 is -2, so value is 1.
        value = cycle + (queue - wavesPassed) % cycle;
        text.text = value.ToString();

        glow.SetActive(charginWeaponType.IsCharged);
        
        image.gameObject.SetActive(charginWeaponType.IsCharged);
        text.gameObject.SetActive(!charginWeaponType.IsCharged);
    }
}
