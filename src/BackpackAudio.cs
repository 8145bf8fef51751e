/*
 * Plays the pick-up clip once for each queued pick-up while raising the source's pitch. PickUp
 * increments a counter and restarts a heat window. On each frame inside that window, Update nudges
 * the pitch toward maxPitch, and Play emits one clip every timer2clock seconds, decrementing the
 * counter each time. When the window runs out, the pitch resets to 1.
 */
using UnityEngine;

public class BackpackAudio : MonoBehaviour
{
    private AudioSource aSource;

    public float heatTime = 2f;
    public float hearTimer;

    private bool heat;

    public float pinch = 1f;
    public float deltaPinch = 0.01f;
    public float maxPitch = 2f;

    public float timer2;
    public float timer2clock = 0.03f;

    public int count;

    private void Start()
    {
        aSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (heat)
        {
            if (hearTimer > 0)
            {
                // Pitch rises by deltaPinch per frame rather than per second, so how fast it ramps
                // depends on the frame rate.
                if (aSource.pitch >= maxPitch)
                {
                    aSource.pitch = maxPitch;
                }
                else
                {
                    aSource.pitch += deltaPinch;
                }
                hearTimer -= Time.deltaTime;
                if (count > 0)
                {
                    Play();
                }
            }
            else
            {
                aSource.pitch = 1;
                heat = false;
            }
        }
    }

    public void PickUp()
    {
        count++;
        heat = true;
        hearTimer = heatTime;

    }

    private void Play()
    {
        if (timer2 > 0)
        {
            timer2 -= Time.deltaTime;
        }
        else
        {
            count--;

            aSource.PlayOneShot(SoundManager.SoundTheme.pickUp);
            timer2 = timer2clock;
        }

    }

}
