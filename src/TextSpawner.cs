/*
 * Floating text. Spawn instantiates the static prefab go at a position and adds this component,
 * whose Awake starts the coroutine. The text rises moveSpeed units per second and grows by
 * scaleSpeed per second, clamped to 1, then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextSpawner : MonoBehaviour
{
    public static float moveSpeed = 1f;
    public static float scaleSpeed = 0.1f;
    public float time = 1.3f;
    public static GameObject go;

    private void Awake()
    {
        StartCoroutine(Move());
    }

    public static void Spawn(Vector3 spawnPos)
    {
        GameObject newObject = Instantiate(go);
        newObject.transform.position = spawnPos;
        newObject.AddComponent<TextSpawner>();
    }

    private IEnumerator Move()
    {
        // The counter runs 1.3 times faster than real time, so the default time of 1.3 lasts about
        // one second.
        for (float i = 0; i <= time; i += Time.deltaTime * 1.3f)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * moveSpeed, transform.position.z);
            transform.localScale = new Vector3(Mathf.Clamp01(transform.localScale.x + Time.deltaTime * scaleSpeed), Mathf.Clamp01(transform.localScale.y + Time.deltaTime * scaleSpeed), Mathf.Clamp01(transform.localScale.z + Time.deltaTime * scaleSpeed));
            yield return null;
        }

        Destroy(gameObject);
    }
}
