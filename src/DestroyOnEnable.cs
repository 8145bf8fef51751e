/*
 * Destroys its own object time seconds after each enable, 3 seconds by default.
 */
using UnityEngine;

public class DestroyOnEnable : MonoBehaviour
{
    public float time = 3f;
    private void OnEnable()
    {
        Destroy(gameObject, time);
    }

    void Update()
    {
        
    }
}
