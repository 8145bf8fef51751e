using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Visits positions in order, reporting the collider found at each, then stops.
/// </summary>
public class PositionsMovement : MonoBehaviour
{
    public float speed = 10f;
    /// <summary>
    /// Layers looked up at each point; leave out the mover's own.
    /// </summary>
    public LayerMask mask;
    public List<Vector3> positions = new List<Vector3>();
    public Action onReachFinalPoint;
    public Action<Collider2D> onReach;
    int index;

    void OnEnable()
    {
        index = 0;
    }

    void Update()
    {
        if (index >= positions.Count)
        {
            return;
        }

        Vector3 target = positions[index];
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);

        if (Vector3.SqrMagnitude(target - transform.position) == 0f)
        {
            index++;
            onReach?.Invoke(Physics2D.OverlapPoint(target, mask));
            if (index == positions.Count)
            {
                onReachFinalPoint?.Invoke();
            }
        }
    }
}
