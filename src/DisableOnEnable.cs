/*
 * Deactivates its own object time seconds after each enable; the delay defaults to 0.
 */
using UnityEngine;

public class DisableOnEnable : MonoBehaviour
{
    public float time = 0f;

    private void OnEnable()
    {
        Invoke("Hide", time);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
