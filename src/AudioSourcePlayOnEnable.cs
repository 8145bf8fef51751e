/*
 * Plays the object's AudioSource through SoundManager.PlaySFX each time the object is enabled;
 * Play can also be called directly.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioSourcePlayOnEnable : MonoBehaviour
{
    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        Play();
    }

    public void Play()
    {
        SoundManager.PlaySFX(audioSource);
    }
}
