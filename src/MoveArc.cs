using System.Collections;
using UnityEngine;

/// <summary>
/// Flies to a target along a curve bent sideways by arc; speed 1 takes one second.
/// </summary>
public class MoveArc : MonoBehaviour
{
    public bool running;
    public float speed = 1f;

    public void Move(Vector3 target)
    {
        Move(target, 0f, false);
    }

    /// <summary>
    /// accelerate starts slow and speeds up (pulled in); otherwise it starts fast and settles.
    /// </summary>
    public void Move(Vector3 target, float arc, bool accelerate)
    {
        StopAllCoroutines();
        running = true;
        StartCoroutine(Moving(target, arc, accelerate));
    }

    IEnumerator Moving(Vector3 target, float arc, bool accelerate)
    {
        Vector3 start = transform.position;
        Vector3 side = new Vector3(start.y - target.y, target.x - start.x, 0f).normalized;
        Vector3 control = (start + target) * 0.5f + side * arc;

        for (float t = 0f; t < 1f; t += Time.deltaTime * speed)
        {
            float e = accelerate ? t * t : 1f - (1f - t) * (1f - t);
            transform.position = (1f - e) * (1f - e) * start + 2f * (1f - e) * e * control + e * e * target;
            yield return null;
        }

        transform.position = target;
        running = false;
    }
}
