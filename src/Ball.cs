using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the balls. Subclasses subscribe OnHit to their movement's onHit; Kill parks the ball
/// for reuse, and subclasses reset themselves in OnEnable. balls holds the ones in flight; a ball
/// that comes back down to the turret is killed.
/// </summary>
public class Ball : MonoBehaviour, IKill
{
    public static List<Ball> balls = new List<Ball>();

    public virtual void Awake()
    {
    }

    public virtual void OnEnable()
    {
        balls.Add(this);
    }

    public virtual void OnDisable()
    {
        balls.Remove(this);
    }

    public virtual void Update()
    {
        if (transform.position.y < Turret.Instance.transform.position.y)
        {
            Kill();
        }
    }

    /// <summary>
    /// Tells the first IHittable on the hit collider or above it.
    /// </summary>
    public virtual void OnHit(RaycastHit2D hit)
    {
        IHittable hittable = hit.collider.GetComponentInParent<IHittable>();
        if (hittable != null)
        {
            hittable.OnHit(this);
        }
    }

    public virtual void Kill()
    {
        gameObject.SetActive(false);
    }
}
