/*
 * Tracks the turret's hit points against a maximum read from AbilitiesHolder and redraws the
 * UniversalBar after each change. The first time hp reaches zero or below, it switches the level
 * to lose and fires the lose events.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Turret HP, full at the start; losing the last point loses the level.
/// </summary>
public class HPBar : MonoBehaviour
{
    public static HPBar Instance;
    public static UnityEvent OnHpChanged = new UnityEvent();

    public UniversalBar bar;
    int? hp;

    public int MaximumHp
    {
        get
        {
            return AbilitiesHolder.Instance.GetValue(AbilityType.maximumHp);
        }
    }

    public int HP
    {
        get
        {
            // Unset until first read, then fixed at the maximum of that moment.
            return hp ??= MaximumHp;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UpdateBar();
    }

    public void AddHp(int value)
    {
        // Capped above only, so HP 3 plus -5 gives -2, which still triggers the lose check.
        hp = Math.Min(HP + value, MaximumHp);
        UpdateBar();
        OnHpChanged.Invoke();

        if (hp <= 0 && LevelManager.LevelStage != LevelStage.lose)
        {
            LevelManager.LevelStage = LevelStage.lose;
            EventManager.OnLose.Invoke();
            EventManager.OnWinOrLose.Invoke();
        }
    }

    void UpdateBar()
    {
        bar.maxValue = MaximumHp;
        bar.SetValue(HP);
    }
}
