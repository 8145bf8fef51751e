using UnityEngine;

/// <summary>
/// Trigger that deals magic damage to every block it passes through.
/// </summary>
public class BlockDamagableCollider : MonoBehaviour
{
    public int damage;

    void OnTriggerEnter2D(Collider2D collision)
    {
        BlockMB block = collision.GetComponentInParent<BlockMB>();
        if (block)
        {
            block.TakeDamage(damage, SolidThingBreakable.DamageType.magic);
        }
    }
}
