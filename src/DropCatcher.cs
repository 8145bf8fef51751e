/*
 * Plays pickup sounds through one AudioSource and keeps the latest instance in a static field.
 * Coin pickups use the theme's gold coin clip; other pickups play from clips at a set volume and
 * pitch.
 */
using TMPro;
using UnityEngine;
using static SoundManager;

public class DropCatcher : MonoBehaviour
{
    public static DropCatcher instance;


    AudioSource sfx;
    public AudioClip[] clips;

    public AudioClip[] clipCoint;
    private void Awake()
    {
        // Whichever instance runs Awake last becomes the static instance.
        instance = this;

        sfx = GetComponent<AudioSource>();
    }

    public void PlaySfx(bool coin)
    {
        if (coin)
        {
            sfx.clip = SoundManager.SoundTheme.GoldCoin;
            SoundManager.PlaySFX(sfx, 1f, 1f, 0.2f, 0.4f);
        }
        else
        {
            sfx.volume = 1.3f;
            sfx.pitch = 1f;
            SoundManager.PlaySFX(sfx, clips);
        }
    }
}
