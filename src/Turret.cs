using System;
using UnityEngine;

public class Turret : MonoBehaviour
{
    public static Turret Instance;

    public TurretState turretState;
    /// <summary>
    /// Aim; balls take it when they are enabled.
    /// </summary>
    public Vector3 direction = Vector3.up;
    public SpeedMultiplier ballSpeedMultiplier = new SpeedMultiplier();

    [Serializable]
    public class SpeedMultiplier
    {
        /// <summary>
        /// Never 0: ball damage ticks divide by it.
        /// </summary>
        public float value = 1f;
    }

    private void Awake()
    {
        Instance = this;
    }
}
