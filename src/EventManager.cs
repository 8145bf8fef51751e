/*
 * Static events shared game-wide: senders call Invoke and listeners call AddListener on the same
 * instance. Each field is created once in its initializer, so listeners stay attached until
 * removed.
 */
using UnityEngine.Events;

/// <summary>
/// Game-wide events. UnityEvent skips the listeners of destroyed objects.
/// </summary>
public static class EventManager
{
    public static UnityEvent OnNextWave = new UnityEvent();
    public static UnityEvent OnRestart = new UnityEvent();
    public static UnityEvent OnShoot = new UnityEvent();
    public static UnityEvent OnShootAbility = new UnityEvent();
    public static UnityEvent OnAbilityLevelUp = new UnityEvent();
    public static UnityEvent OnAbilityChanged = new UnityEvent();
    public static UnityEvent OnPlayerLevelUp = new UnityEvent();
    public static UnityEvent OnReward = new UnityEvent();
    public static UnityEvent OnLose = new UnityEvent();
    public static UnityEvent OnWinOrLose = new UnityEvent();
    public static UnityEvent OnLanguageChange = new UnityEvent();
}
