using System.Collections;
using UnityEngine;

/// <summary>
/// Bobs the camera up by deltaY and back; a new shake restarts from the same base position.
/// </summary>
public class Shaker : MonoBehaviour
{
    Vector3 basePos;
    bool shaking;

    public void Shake(float speed, float deltaY)
    {
        if (!shaking)
        {
            basePos = transform.position;
        }
        StopAllCoroutines();
        StartCoroutine(Shaking(speed, deltaY));
    }

    IEnumerator Shaking(float speed, float deltaY)
    {
        shaking = true;
        for (float t = 0; t < 1; t += Time.deltaTime * speed)
        {
            transform.position = basePos + Vector3.up * (Mathf.Sin(t * Mathf.PI) * deltaY);
            yield return null;
        }
        transform.position = basePos;
        shaking = false;
    }
}
