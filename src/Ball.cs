using UnityEngine;

/// <summary>
/// Base of the balls. Subclasses subscribe OnHit to their movement's onHit; Kill parks the ball
/// for reuse, and subclasses reset themselves in OnEnable.
/// </summary>
public class Ball : MonoBehaviour, IKill
{
    public virtual void Awake()
    {
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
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
