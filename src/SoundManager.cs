/*
 * Plays sound effects while the SFX toggle is on. Instance lazily finds the scene's SoundManager
 * and loads its toggle, and the static SoundTheme copy set in Awake gives static callers the clip
 * set. Static PlaySFX overloads play on any AudioSource; instance methods use this object's own
 * source.
 */
using UnityEngine;
using UnityEngine.Events;

public class SoundManager : MonoBehaviour
{
    public ToggleData toggleData;
    static SoundManager instance;

    public SoundTheme soundTheme;
    public static SoundTheme SoundTheme;

    public AudioSource SoundSource;

    public static UnityEvent<bool> onSoundStatusChanged = new BoolEvent();

    /// <summary>
    /// The first access searches the scene and reads the saved SFX toggle; later accesses reuse
    /// that result.
    /// </summary>
    public static SoundManager Instance {
        get {
            if (instance == null)
            {
                instance = FindObjectOfType<SoundManager>();
                instance.toggleData = ToggleData.GetDataByName("SFX", true);
            }
            return instance;
        }
    }
    public bool IsOn {
        get {
            return Instance.toggleData.toggle;
        }
        set {
            Instance.toggleData.toggle = value;
        }
    }

    /// <summary>
    /// Stores the new state, notifies listeners with it and stops whatever this object's source is
    /// playing.
    /// </summary>
    public void SoundTurnOnOff(bool _isOn) {
        IsOn = _isOn;
        onSoundStatusChanged.Invoke(IsOn);
        
        if (SoundSource == null)
        {
            SoundSource = GetComponent<AudioSource>();
        }
        SoundSource.Stop();
    }
    void Awake()
    {
        SoundTheme = soundTheme;
        SoundSource = GetComponent<AudioSource>();
    }


    public static void PlaySFX(AudioSource ASource, AudioClip clip, float volume) {
        if (Instance.IsOn)
        {
            ASource.pitch = 1;
            ASource.volume = volume;
            ASource.PlayOneShot(clip);
        }
    }

    public static void PlaySFX(AudioSource ASource) {
        if (Instance.IsOn)
        {
            ASource.PlayOneShot(ASource.clip);
        }
	}
	
    /// <summary>
    /// Pitch and volume are picked within the given float ranges before each shot.
    /// </summary>
    public static void PlaySFX(AudioSource ASource, float minPitch, float maxPitch, float minVolume, float maxVolume) {
        if (Instance != null && Instance.IsOn)
        {
            ASource.pitch = Random.Range(minPitch, maxPitch);
            ASource.volume = Random.Range(minVolume, maxVolume);

            ASource.PlayOneShot(ASource.clip);
        }
    }
	
    /// <summary>
    /// The clip index runs from 0 to Length - 1; oneShoot overlaps it with current sounds,
    /// otherwise it replaces the source's clip and restarts playback.
    /// </summary>
    public static void PlaySFX(AudioSource ASource, AudioClip[] clips, bool oneShoot)
    {
        if (Instance != null && Instance.IsOn && clips != null && clips.Length > 0)
        {
            int randomIndex = Random.Range(0, clips.Length);
            if (oneShoot)
            {
                ASource.PlayOneShot(clips[randomIndex]);
            }
            else
            {
                ASource.clip = clips[randomIndex];
                ASource.Play();
            }
        }
    }

    public static void PlaySFX(AudioSource ASource, AudioClip[] clips)
    {
        PlaySFX(ASource, clips, true);
    }

    public void PlaySoundOneShot(AudioClip clip, float volume)
    {
        if (IsOn)
        {
            SoundSource.pitch = 1;
            SoundSource.volume = volume;
            SoundSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Unlike PlaySoundOneShot, skips the clip while this source is still playing, though pitch and
    /// volume are still reset.
    /// </summary>
    public void PlaySound(AudioClip clip, float volume)
    {
        if (IsOn)
        {
            SoundSource.pitch = 1;
            SoundSource.volume = volume;
            if (!SoundSource.isPlaying)
            {
                SoundSource.PlayOneShot(clip);
            }
        }
    }

    public void PlaySound(AudioClip audioClip)
    {
        PlaySound(audioClip, 1f);
    }
}
