using UnityEngine;

/// <summary>
/// Removes its object when the next wave starts.
/// </summary>
public class DestoyOnNextWave : MonoBehaviour
{
    void Start()
    {
        EventManager.OnNextWave.AddListener(Destroy);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}
