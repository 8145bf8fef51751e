using UnityEngine;

/// <summary>
/// Special attack of the turret: once its ability is crafted it charges every 6 waves, offset by
/// charginQueue, and fires its ball with the next volley.
/// </summary>
[CreateAssetMenu(fileName = "ChargingWeapon", menuName = "ChargingWeapon")]
public class ChargingWeapon : ScriptableObject
{
    public const int cycle = 6;

    public AbilityType abilityType;
    public GameObject ball;
    public int charginQueue; // 0..5
    public bool isAvailable;
    bool isCharged;

    public bool IsCharged
    {
        get
        {
            return isCharged;
        }
        set
        {
            isCharged = value;
            if (value)
            {
                TurretSpecialAttacks.somethingCharged = true;
            }
        }
    }

    public void Awake()
    {
        isCharged = false;
        isAvailable = false;
    }

    public void CheckAviability()
    {
        isAvailable = ASlots.GetASlot(abilityType).aData.level > 0;
    }

    public void CheckIfCharged()
    {
        if (isAvailable && (LevelManager.WaveLevelsPassed - charginQueue) % cycle == 0)
        {
            IsCharged = true;
        }
    }

    /// <summary>
    /// Turns the turret to the pointer: the special balls take Turret.direction when launched.
    /// </summary>
    public void Aim()
    {
        Turret.Instance.Aim();
    }

    public void Shoot()
    {
        Instantiate(ball, Turret.Instance.transform.position, Quaternion.identity);
        IsCharged = false;
    }
}
