using UnityEngine;

/// <summary>
/// Fortune wheel; its panel may be hidden while the component stays reachable.
/// </summary>
public class Roulette : MonoBehaviour
{
    public static Roulette instance;
    public GameObject panel;

    void Awake()
    {
        instance = this;
    }
}
