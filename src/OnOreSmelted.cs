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

    void OnDisable()
    {
        SmelterGO.OnOreSmelted.RemoveListener(Smelted);
    }

    void Smelted()
    {
        enabled = false;
        TutorialManager.Instance.UpState();
    }
}
