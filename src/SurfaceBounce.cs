/*
 * Surface that passes each hit straight to the base forwarding.
 */
using UnityEngine;

public class SurfaceBounce : BlockMBSurface, IHittable {

    public override void OnHit(Ball ball)
    {
        base.OnHit(ball);
    }
}
