/*
 * Keeps the player's tools count in saved level data and mirrors it onto every registered
 * TextMeshPro label. Each instance adds itself to a static list in Awake. The static Tools
 * property repaints all those labels on every read and every write, and writes also raise
 * OnChange. EnoughMoneyForBuying and AddTools both go through Tools, so purchases and rewards
 * update the save and the display together.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class ToolsCounter : MonoBehaviour
{

    public static List<ToolsCounter> instances = new List<ToolsCounter>();
    public static UnityEvent OnChange = new UnityEvent();

    TextMeshProUGUI text;
    public static int Tools
    {
        get
        {
            UpdateTexts(SaveLoad.LoadingData.levelData.tools);
            return SaveLoad.LoadingData.levelData.tools;
        }
        set
        {
            UpdateTexts(value);
            SaveLoad.LoadingData.levelData.tools = value;
            OnChange.Invoke();
        }
    }

    private static void UpdateTexts(int value)
    {
        foreach (var item in instances)
        {
            // This class never removes entries, so destroyed counters stay in the list and compare
            // equal to null here.
            if (item != null)
            {
                item.text.text = value.ToString();
            }

        }
    }

    private void Awake()
    {
        if (instances == null)
        {
            instances = new List<ToolsCounter>();
        }

        if (!instances.Contains(this))
        {
            instances.Add(this);
        }

        text = GetComponent<TextMeshProUGUI>();

    }
    void Start()
    {
        text.text = Tools.ToString();
    }

    public bool EnoughMoneyForBuying(int price)
    {
        // With 30 tools and a price of 25, this leaves 5 and returns true. A price of 40 returns
        // false and changes nothing.
        if (Tools >= price)
        {
            Tools -= price;
            return true;
        }
        else
        {
            return false;
        }
    }

    public void AddTools(int tools)
    {
        Tools += tools;
    }
}
