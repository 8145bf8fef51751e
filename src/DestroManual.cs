/*
 * Destroys this GameObject delay seconds after Destroy is called, and does so on every enable when
 * destroyOnAwake is set.
 */
using UnityEngine;

public class DestroManual : MonoBehaviour
{
    public bool destroyOnAwake = false;
    public float delay = 2f;

    public void Destroy()
    {
        Destroy(gameObject, delay);
    }

    public void OnEnable()
    {
        if (destroyOnAwake)
        {
            Destroy();
        }
    }
}
