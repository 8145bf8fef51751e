/*
 * An internal counterpart of IHittable with the same OnHit(Ball) signature. As a distinct type, a
 * class may implement either one alone.
 */
using UnityEngine;

internal interface IHittableByBullets
{
    void OnHit(Ball ball);
}
