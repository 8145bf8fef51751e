/*
 * Measures real minutes since the last session using the local clock, and grants a daily reward
 * through UnbiasedTime's timestamp. The session time is saved on quit and on pause.
 */
using UnbiasedTimeManager;
using UnityEngine;

public class ServerTime : MonoBehaviour
{
    /// <summary>
    /// Stored in minutes counted from centuryBegin, as written by SaveLastTimeSession.
    /// </summary>
    public double lastTimeSession { get { return SaveLoad.LoadingData.levelData.lastTimeSession; } set { SaveLoad.LoadingData.levelData.lastTimeSession = value; } }
    public ulong lastTimeRewarded { get { return SaveLoad.LoadingData.levelData.lastTimeReward; } set { SaveLoad.LoadingData.levelData.lastTimeReward = value; } }
    public static ServerTime instance;
    public const ulong oneDayInMs = 86400000;
    public double minutesPastFromLastGame;

    System.DateTime centuryBegin = new System.DateTime(2001, 1, 1);
    /// <summary>
    /// Captured when the component is created and refreshed only when saving, so Awake measures
    /// from load time.
    /// </summary>
    System.DateTime currentDate = System.DateTime.Now;

    private void OnTimeReceive(bool isSucceed, ulong time)
    {
        if (isSucceed)
        {
            // The first successful time only sets a baseline and grants nothing.
            if (lastTimeRewarded == 0)
            {
                lastTimeRewarded = time;
            }
            else
            {
                // Times are in milliseconds: last 1,000 and now 86,401,001 differ by 86,400,001,
                // which passes the check. No reward is given while a tutorial manager exists.
                if (time - lastTimeRewarded > oneDayInMs && TutorialManager.Instance == null)//every day
                {
                    EventManager.OnReward.Invoke();
                    lastTimeRewarded = time;
                }
            }
            // The time source is destroyed only after a successful reply.
            Destroy(UnbiasedTimeManager.UnbiasedTime.Instance.gameObject);
        }
    }

    void Awake()
    {
        instance = this;
        // Example: saved 1,000,000 and now 1,000,090 gives 90 minutes.
        minutesPastFromLastGame = elapsedSpan.TotalMinutes - lastTimeSession;
    }

    void Start()
    {
        UnbiasedTimeManager.UnbiasedTime.Init();
        // Subscribes right after Init, so OnTimeReceive gets the reply.
        UnbiasedTimeManager.UnbiasedTime.Instance.onTimeReceive += OnTimeReceive;
    }

    private void OnApplicationQuit()
    {
        SaveLastTimeSession();
    }

    void OnApplicationPause(bool pause)
    {
        SaveLastTimeSession();
    }

	public System.TimeSpan elapsedSpan
    {
        get
        {
            long elapsedTicks = currentDate.Ticks - centuryBegin.Ticks;
            return new System.TimeSpan(elapsedTicks);
        }
    }

    void SaveLastTimeSession()
    {
        // currentDate is refreshed first, because elapsedSpan reads it.
        currentDate = System.DateTime.Now;
        lastTimeSession = elapsedSpan.TotalMinutes;
    }
}
