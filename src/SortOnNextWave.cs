/*
 * Pushes the object's z by its height at Start and on each new wave: z = startZ + zDelta * y / 50,
 * so y 100 with zDelta 1 adds 2.
 */
using UnityEngine;
public class SortOnNextWave : MonoBehaviour
{
    float startZ;
    public float zDelta = 1f;
    void Start()
    {
        startZ = transform.position.z;
        EventManager.OnNextWave.AddListener(Sort);
        Sort();
    }

    void OnDestroy()
    {
        EventManager.OnNextWave.RemoveListener(Sort);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Sort()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, startZ + zDelta * transform.position.y / 50);
    }
}
