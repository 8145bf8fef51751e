using UnityEngine;

/// <summary>
/// A window shown once ever; that it was shown is kept in PlayerPrefs.
/// </summary>
public class OneTimeWindow : MonoBehaviour
{
    public enum WindowType
    {
        rageUsed,
        specialAttack
    }

    public WindowType type;
    public GameObject window;

    public static bool WasShown(WindowType type)
    {
        return PlayerPrefs.HasKey(Key(type));
    }

    static string Key(WindowType type)
    {
        return "OneTimeWindow." + type;
    }

    public void Open()
    {
        if (!WasShown(type))
        {
            window.SetActive(true);
            PlayerPrefs.SetInt(Key(type), 1);
            PlayerPrefs.Save();
        }
    }
}
