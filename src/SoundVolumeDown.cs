/*
 * Ducks background music to 0.2 on enable, then after startTimeUpVolume seconds raises it by 0.01
 * per tick until it reaches 1: 80 ticks, or 4 seconds at the default rate. Disabling restores full
 * volume.
 */
using UnityEngine;

public class SoundVolumeDown : MonoBehaviour
{
    public AudioSource backGroundMusic;
    public float startTimeUpVolume = 3f;
    public float startTimeUpVolumeRate = 0.05f;

    private void OnEnable() {
        backGroundMusic= MusicManager.Instance.music;
        backGroundMusic.volume = 0.2f;
        // Invoked by name, so renaming UpVolume stops the ramp.
        InvokeRepeating("UpVolume", startTimeUpVolume, startTimeUpVolumeRate);
    }

    private void OnDisable() {
        if (backGroundMusic)
        {
            backGroundMusic.volume = 1f;
        }

    }

    void UpVolume() {
        backGroundMusic.volume += 0.01f;
        if (backGroundMusic.volume>= 1f) {
            CancelInvoke();
        }
        }

    // Update is called once per frame
    void Update()
    {
        
    }
}
