using System;
using SaveLoad;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Aims while the pointer is held on the playing field and fires the volley on release; the volley's
/// end, when no ball is left, brings the next wave.
/// </summary>
public class Turret : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public static Turret Instance;

    public TurretState turretState;
    /// <summary>
    /// Aim; balls take it when they are enabled.
    /// </summary>
    public Vector3 direction = Vector3.up;
    public SpeedMultiplier ballSpeedMultiplier = new SpeedMultiplier();
    public GameObject ball;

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

    void Update()
    {
        if (turretState == TurretState.MouseSearching)
        {
            Aim();
        }
        if (LoadingData.levelData.isShooting && Ball.balls.Count == 0)
        {
            NextWave();
        }
    }

    /// <summary>
    /// Turns the turret to the pointer.
    /// </summary>
    public void Aim()
    {
        direction = Mouse.MouseWorldPos() - transform.position;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // No aiming while a volley is in flight.
        if (!LoadingData.levelData.isShooting)
        {
            turretState = TurretState.MouseSearching;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (turretState != TurretState.MouseSearching)
        {
            return;
        }
        LoadingData.levelData.isShooting = true;
        EventManager.OnShoot.Invoke();
        for (int i = 0; i < AbilitiesHolder.Instance.GetValue(AbilityType.ballsCount); i++)
        {
            Instantiate(ball, transform.position, Quaternion.identity);
        }
        TurretSpecialAttacks.instance.ModulesShoot();
        turretState = TurretState.shooting;
    }

    void NextWave()
    {
        LoadingData.levelData.isShooting = false;
        LevelManager.WaveLevel++;
        LevelManager.WaveLevelsPassed++;
        turretState = TurretState.reloading;
        EventManager.OnNextWave.Invoke();
        if (LevelManager.WaveLevel == LevelManager.FinalWave)
        {
            LevelManager.LevelStage = LevelStage.caveEnded;
        }
    }
}
