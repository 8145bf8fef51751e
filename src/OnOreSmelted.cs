using UnityEngine;

/// <summary>
/// While enabled, the next smelted batch advances the tutorial once, then this turns itself off.
/// </summary>
public class OnOreSmelted : MonoBehaviour
{
    void OnEnable()
    {
        SmelterGO.OnOreSmelted.AddListener(Smelted);
    }

    // The listener stays on the event; a disabled component ignores it.
    void Smelted()
    {
        if (enabled)
        {
            enabled = false;
            TutorialManager.Instance.UpState();
        }
    }
}
