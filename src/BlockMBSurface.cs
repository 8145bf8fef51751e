/*
 * Forwards each ball hit to the BlockMB on the same object, and does nothing when there is none.
 */
using UnityEngine;

public class BlockMBSurface : MonoBehaviour, IHittable
{
    public BlockMB blockmb;

    private void Awake()
    {
        blockmb = GetComponent<BlockMB>();
    }

    public virtual void OnHit(Ball ball)
    {
        if (blockmb)
        {
            blockmb.OnHit(ball);
        }
    }
}
