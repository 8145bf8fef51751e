/*
 * Caches one ToggleData per name and reads or writes its on/off value directly in PlayerPrefs as
 * int 1 or 0. Until a value is stored, reads fall back to defaultValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named on/off setting kept in PlayerPrefs; one object per name.
/// </summary>
[Serializable]
public class ToggleData
{
    static Dictionary<string, ToggleData> all = new Dictionary<string, ToggleData>();
    public string name;
    public bool defaultValue;

    public bool toggle
    {
        get { return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1; }
        set { PlayerPrefs.SetInt(name, value ? 1 : 0); }
    }

    public static ToggleData GetDataByName(string name, bool defaultValue)
    {
        if (!all.ContainsKey(name))
        {
            // On a later call for an existing name, the default passed is ignored.
            all[name] = new ToggleData { name = name, defaultValue = defaultValue };
        }
        return all[name];
    }
}
