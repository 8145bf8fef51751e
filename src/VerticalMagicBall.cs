/*
 * Each time it is enabled, the ball heads along the turret's direction and copies the magicBall
 * ability value into every attached damager's damage.
 */
using UnityEngine;

public class VerticalMagicBall : Ball
{
    public int Damage { get => AbilitiesHolder.Instance.GetValue(AbilityType.magicBall); }
    Movement movement;
    public BlockDamagableCollider[] damagers;

    public override void Awake()
    {
        base.Awake();
        movement = GetComponent<Movement>();
    }


    public override void OnEnable()
    {
        base.OnEnable();
        movement.SetDirection(Turret.Instance.direction);
        foreach (var item in damagers)
        {
            item.damage = Damage;
        }
    }
}
