// Stand-in for UnbiasedTime (network time over NTP): reports this machine's UTC clock on its first Update; no network.
using System;
using UnityEngine;

namespace UnbiasedTimeManager
{
    public class UnbiasedTime : MonoBehaviour
    {
        /// <summary>Test hook: the clock read as UTC (set a fixed or advancing one).</summary>
        public static Func<DateTime> Clock = () => DateTime.UtcNow;
        /// <summary>Test hook: report (false, 0) instead of the time.</summary>
        public static bool ForceFailure;

        static readonly DateTime ntpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static UnbiasedTime Instance { get; private set; }
        public event Action<bool, ulong> onTimeReceive;
        bool reported;

        public static void Init()
        {
            GameObject go = new GameObject("UnbiasedTime");
            Instance = go.AddComponent<UnbiasedTime>();
            DontDestroyOnLoad(go);
        }

        void Update()
        {
            if (reported) return;
            reported = true;
            if (ForceFailure) onTimeReceive?.Invoke(false, 0);
            else onTimeReceive?.Invoke(true, (ulong)(Clock() - ntpEpoch).TotalMilliseconds);
        }
    }
}
