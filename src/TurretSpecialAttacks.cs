/*
 * Holds the scene's special weapons and passes each group action on to every non-null entry. Each
 * new wave refreshes availability and charge state. Mouse movement aims the charged weapons while
 * the turret searches with the mouse. ModulesShoot fires the charged weapons, and a restart clears
 * every charge. Awake publishes the static instance and calls each weapon's own Awake, so other
 * scripts' Start methods find both ready.
 */
using UnityEngine;
using SaveLoad;
using UnityEngine.Events;
using SubjectNerd.Utilities;

public class TurretSpecialAttacks : MonoBehaviour
{
    public static TurretSpecialAttacks instance = null;
    [Reorderable]
    public ChargingWeapon[] specialAttacks;
    
    /// <summary>
    /// Shared across the scene; this class only ever clears it, in UnchargeAllWeapoins.
    /// </summary>
    public static bool somethingCharged;


    private void Awake()
    {
        instance = this;
        foreach (var weapon in specialAttacks)
        {
            if (weapon!=null)
            {
                weapon.Awake();
            }
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        ShowUpModules();
        // On the first frame, charge is checked only when the loaded level data is not in its
        // shooting state; after that, every new wave checks it.
        if (!LoadingData.levelData.isShooting)
        {
            CheckCharging();
        }
        // Each wave refreshes both availability and charge state.
        EventManager.OnNextWave.AddListener(ShowUpModules);
        EventManager.OnNextWave.AddListener(CheckCharging);
        EventManager.OnRestart.AddListener(UnchargeAllWeapoins);
        MouseManager.onMousePositionChanged.AddListener(Aiming);
    }

    /// <summary>
    /// Действия при изменении положения мышки
    /// </summary>
    void Aiming()
    {

        // Если нахадимся в режиме поиска цели
        if (Turret.Instance.turretState == TurretState.MouseSearching)
        {
            // Проходим по каждому оружию
            foreach (var weapon in specialAttacks)
            {
                // Null or destroyed entries in the array are skipped here and in every other loop.
                if (weapon)
                {
                    // Если оружие заряжено
                    if (weapon.IsCharged)
                    {
                        // Нацеливаем
                        weapon.Aim();
                    }
                }
            }

        }
    }

    //Shooting special attacks
    public void ModulesShoot()
    {
        foreach (var weapon in specialAttacks)
        {
            if (weapon!=null)
            {
                if (weapon.IsCharged)
                {
                    weapon.Shoot();
                }
            }
        }

        // Raised even when no weapon was charged; indicators listen for it and redraw.
        EventManager.OnShootAbility.Invoke();
    }

    void ShowUpModules()
    {
        foreach (var weapon in specialAttacks)
        {
            if (weapon!=null)
            {
                weapon.CheckAviability();
            }
        }

    }

    void CheckCharging()
    {
        foreach (var weapon in specialAttacks)
        {
            if (weapon!=null)
            {
                weapon.CheckIfCharged();
            }
        }

    }

    //получить индекс по игровому объекту
    public int GetSpecialAttackIndex(ChargingWeapon weapon)
    {
        // Stays -1 when the weapon is not in the array, including when a null weapon is passed,
        // because null slots are skipped.
        int index = -1;
        for (int i  = 0; i < specialAttacks.Length; i++)
        {
            if (specialAttacks[i]!=null)
            {
                if (specialAttacks[i]==weapon)
                {
                    index = i;
                    break;
                }
            }

        }
        return index;
    }

    public void UnchargeAllWeapoins()
    {
        for (int i = 0; i < specialAttacks.Length; i++)
        {
            if (specialAttacks[i]!=null)
            {
                specialAttacks[i].IsCharged = false;
            }
        }
        // Cleared together with every weapon's charge, so a restart leaves no weapon marked as
        // ready.
        somethingCharged = false;
    }
}
