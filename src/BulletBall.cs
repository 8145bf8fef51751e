/*
 * The turret's ball. On enable it joins Ball.balls and takes Turret.direction, and each hit its
 * BounceMovement reports goes to Ball.OnHit.
 */
using UnityEngine;

/// <summary>
/// The turret's plain ball; a magical one deals magic damage.
/// </summary>
public class BulletBall : Ball
{
    public BounceMovement movement;
    public GameObject magicVfx;
    bool isMagical;

    public bool IsMagical
    {
        get
        {
            return isMagical;
        }
        set
        {
            isMagical = value;
            if (magicVfx)
            {
                magicVfx.SetActive(value);
            }
        }
    }

    public override void Awake()
    {
        base.Awake();
        movement = GetComponent<BounceMovement>();
        // Subscribed once per instance in Awake, so re-enabling a parked ball adds no second
        // handler.
        movement.onHit += OnHit;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        movement.SetDirection(Turret.Instance.direction);
        IsMagical = false;
    }

    /// <summary>
    /// Damage is a fixed 1.
    /// </summary>
    public int GetTotalDamage()
    {
        return 1;
    }
}
