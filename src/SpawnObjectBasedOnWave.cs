/*
 * Spawns one prefab for the current wave: the first index whose waveNumber is at or above
 * WaveLevel, else the last. With waveNumber 3, 6, 9, wave 5 picks index 1 and wave 12 the last.
 */
using UnityEngine;
using SubjectNerd.Utilities;

public class SpawnObjectBasedOnWave : MonoBehaviour
{
    public Transform parent;
    [Reorderable]
    public GameObject[] objects;
    [Reorderable]
    public int[] waveNumber;

    private void Awake() {
        for(int i = 0; i< objects.Length; i++) {
            if (LevelManager.WaveLevel <= waveNumber[i]|| i == objects.Length-1) {

                var newObject = Instantiate(objects[i]);

                if (parent != null)
                {
                    newObject.transform.SetParent(parent);
                }
                else
                {
                    newObject.transform.SetParent(this.transform);
                }
                    newObject.transform.localPosition = Vector3.zero;
                break;
            }
        }
    }
}
