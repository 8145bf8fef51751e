/*
 * Holds the subscription benefit constants, and sets the static instance on Awake.
 */
using UnityEngine;

public class SubsManager : MonoBehaviour
{
    public static SubsManager instance;
    public const int sub01_BallsCount = 25;
    public const int sub01_smelterSpeedIndex = 2;
    public const int sub01_everyDayGold = 200;
    public const int sub01_everyDayTools = 50;



    void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }
}
