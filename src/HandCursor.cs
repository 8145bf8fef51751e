using UnityEngine;

/// <summary>
/// Tutorial hand; index is the current TutorialState as an int.
/// </summary>
public class HandCursor : MonoBehaviour
{
    public static HandCursor Instance;
    public int index;

    void Awake()
    {
        Instance = this;
    }
}
