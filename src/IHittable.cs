/*
 * A contract for objects that react when a Ball hits them; OnHit receives the ball that struck.
 */
using UnityEngine;

public interface IHittable
{
    void OnHit(Ball ball);
}
