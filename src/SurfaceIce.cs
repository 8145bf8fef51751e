/*
 * Ice surface that randomly scatters BulletBall bounces and does not forward the hit to BlockMB.
 */
using UnityEngine;



public class SurfaceIce : BlockMBSurface, IHittable { 

    BulletBall bulletBall;

    public override void OnHit(Ball ball)
    {
        bulletBall = ball as BulletBall;
        if(bulletBall != null)
        {
            BounceMovement movement = bulletBall.movement;
            // The random factor gives a direction anywhere between the pure reflection and the
            // direction plus the surface normal.
            movement.SetDirection(Vector3.Lerp(movement.reflection, movement.direction.normalized + movement.hit.normal, UnityEngine.Random.value));
        }
    }
}
