using System;
using UnityEngine;

/// <summary>
/// Moves straight along direction and bounces off whatever the cast ahead hits.
/// </summary>
public class Movement : MonoBehaviour
{
    const float skin = 0.01f;

    public float speed = 5f;
    /// <summary>
    /// Layers the cast can hit; leave out the ball's own.
    /// </summary>
    public LayerMask mask;
    public Vector2 direction = Vector2.up;
    public RaycastHit2D hit;
    public Vector2 reflection;
    public Action<RaycastHit2D> onHit;
    bool directionSet;

    /// <summary>
    /// Takes any length; a zero vector is ignored.
    /// </summary>
    public void SetDirection(Vector3 newDirection)
    {
        Vector2 flat = newDirection;
        if (flat.magnitude > 0f)
        {
            direction = flat.normalized;
            directionSet = true;
        }
    }

    void Update()
    {
        float step = speed * Time.deltaTime * Turret.Instance.ballSpeedMultiplier.value
            * (1f + AbilitiesHolder.Instance.GetValue(AbilityType.ballsSpeed) / 100f);
        Vector3 position = transform.position;
        hit = Physics2D.Raycast(position, direction, step, mask);

        if (hit)
        {
            // Stops just off the surface; handlers see the incoming direction and may set another.
            Vector2 point = hit.point + hit.normal * skin;
            transform.position = new Vector3(point.x, point.y, position.z);
            reflection = Vector2.Reflect(direction, hit.normal);
            directionSet = false;
            onHit?.Invoke(hit);
            if (!directionSet)
            {
                direction = reflection;
            }
        }
        else
        {
            transform.position = position + (Vector3)(direction * step);
        }
    }
}
