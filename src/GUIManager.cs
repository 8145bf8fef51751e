/*
 * Exposes the scene's mining toggle through a static Instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour
{
    public static GUIManager Instance;
    public Toggle miningToggle;

    void Awake()
    {
        Instance = this;
    }
}
