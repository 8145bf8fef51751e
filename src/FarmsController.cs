using UnityEngine;

/// <summary>
/// Opens the farms every time the ball-kill counter runs out.
/// </summary>
public class FarmsController : MonoBehaviour
{
    public static FarmsController instance;

    public GameObject farms;

    private void Awake()
    {
        instance = this;
    }

    public void OpenFarms()
    {
        farms.SetActive(true);
    }
}
