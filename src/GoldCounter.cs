/*
 * Keeps every on-screen gold label in step with the gold stored in SaveLoad.LoadingData. The
 * static Gold property is the one access path: reading or writing it refreshes all registered
 * labels, and writing also fires OnChange.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Every counter on screen shows the shared gold value from save data; each registers on Awake.
/// </summary>
public class GoldCounter : MonoBehaviour
{
    public static List<GoldCounter> instances = new List<GoldCounter>();
    public static UnityEvent OnChange = new UnityEvent();

    TextMeshProUGUI text;

    public static int Gold
    {
        // Reading also refreshes every label, so a plain read brings stale labels up to date.
        get
        {
            UpdateTexts(SaveLoad.LoadingData.levelData.gold);
            return SaveLoad.LoadingData.levelData.gold;
        }
        set
        {
            UpdateTexts(value);
            SaveLoad.LoadingData.levelData.gold = value;
            OnChange.Invoke();
        }
    }

    private static void UpdateTexts(int value)
    {
        foreach (var item in instances)
        {
            // Destroyed counters stay in the list, and Unity's overloaded null check skips them.
            if (item != null)
            {
                item.text.text = value.ToString();
            }
        }
    }

    private void Awake()
    {
        if (!instances.Contains(this))
        {
            instances.Add(this);
        }
        text = GetComponent<TextMeshProUGUI>();
    }

    void Start()
    {
        text.text = Gold.ToString();
    }
}
