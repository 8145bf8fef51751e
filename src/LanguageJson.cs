using SimpleJSON;
using TMPro;
using UnityEngine;

/// <summary>
/// Texts by key from Resources/Language (a flat JSON object). On a TMP object it shows the text
/// of the key it was given and shows it again when the language changes.
/// </summary>
public class LanguageJson : MonoBehaviour
{
    static JSONNode strings;
    string key;

    // The key itself when it has no text.
    public static string GetString(string key)
    {
        if (strings == null)
        {
            strings = JSON.Parse(Resources.Load<TextAsset>("Language").text);
        }
        string text = strings[key]?.Value;
        return string.IsNullOrEmpty(text) ? key : text;
    }

    void Awake()
    {
        EventManager.OnLanguageChange.AddListener(Apply);
    }

    public void PutStringID(string key)
    {
        this.key = key;
        Apply();
    }

    void Apply()
    {
        if (key != null)
        {
            GetComponent<TextMeshProUGUI>().text = GetString(key);
        }
    }
}
