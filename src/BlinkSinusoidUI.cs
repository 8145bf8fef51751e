/*
 * Pulses a UI Image's color between its starting color and endColor along an animation curve.
 * StartBlink sets a flag and starts a coroutine that advances once per physics tick. Stop clears
 * the flag, halts the coroutines and restores the original color. OnEnable restarts the coroutine
 * if the flag is still set, because deactivating the object stops its coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BlinkSinusoidUI : MonoBehaviour
{
    public bool blinkOnAwake;
    public bool stopBlinkOnRestrart = true;
    private Color startColor;
    public Color endColor;
    public int count = 600;
    public AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
    public float speed = 1f;
    private Image spriteR;
    [HideInInspector] public bool isBlinking;

    void Start()
    {
        spriteR = GetComponent<Image>();
        startColor = spriteR.color;
        if (blinkOnAwake)
        {
            StartBlink();
        }
        if (stopBlinkOnRestrart)
        {
            EventManager.OnRestart.AddListener(Stop);
        }
    }

    void OnEnable()
    {
        StopAllCoroutines();
        if (isBlinking)
        {
            StartCoroutine(Blinking());
        }
    }

    IEnumerator Blinking()
    {
        int i = 0;
        float exec = 0;
        while (i < count)
        {
            yield return new WaitForFixedUpdate();
            // With speed 1 and Unity's default 0.02 s fixed step, exec gains 0.004 per tick, so
            // one cycle takes 250 ticks, about 5 seconds.
            exec += Time.fixedDeltaTime * speed * 0.2f;
            if (exec >= 1f)
            {
                i++;
                if (!isBlinking)
                    break;
                exec = 0;
            }
            spriteR.color = Color.Lerp(startColor, endColor, curve.Evaluate(exec));
        }
        Stop();
    }

    private void Update()
    {

    }


    public void Stop()
    {
        isBlinking = false;
        StopAllCoroutines();
        if (spriteR)
            spriteR.color = startColor;
    }

    public void StartBlink()
    {
        isBlinking = true;
        StopAllCoroutines();
        // A coroutine cannot start on an inactive object, so in that case OnEnable resumes the
        // blink later.
        if (gameObject.activeInHierarchy && enabled)
            StartCoroutine(Blinking());
    }

    void OnDisable()
    {
        if (spriteR)
            spriteR.color = startColor;
    }
}
