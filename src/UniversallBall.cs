/*
 * A ball that takes its damage from whichever ability abilityType names. Each time it is enabled,
 * it launches along the turret's current direction. It damages the BlockMB parent of whatever its
 * Movement reports hitting.
 */
using UnityEngine;

public class UniversallBall : Ball
{
    public AbilityType abilityType;
    Movement movement;
    int Damage { get => AbilitiesHolder.Instance.GetValue(abilityType); }
    BlockMB hittenBlock;

    public override void OnEnable()
    {
        base.OnEnable();
        movement.SetDirection(Turret.Instance.direction);
    }
    public override void Awake()
    {
        base.Awake();
        movement = GetComponent<Movement>();
        // Subscribed once in Awake, so re-enabling the ball does not add duplicate handlers.
        movement.onHit += OnHit;
    }

    public override void OnHit(RaycastHit2D hit)
    {
        base.OnHit(hit);
        hittenBlock = hit.transform.GetComponentInParent<BlockMB>();
        if (hittenBlock)
        {
            hittenBlock.TakeDamage(Damage);
        }
    }
}
