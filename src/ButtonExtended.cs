/*
 * Turns a press-and-hold into repeated events. On pointer down the Image is tinted with the
 * Button's pressed color and a coroutine fires onHoldingButtonDown once, then again every
 * deltaTime after activatingTime while isDown stays true. Pointer up restores the normal color,
 * clears isDown and stops the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonExtended : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Button button;
    Image image;
    bool isDown = false;

    public const float activatingTime = 0.5f;
    public const float deltaTime = 0.05f;

    public UnityEvent onHoldingButtonDown = new UnityEvent();

    private void Awake()
    {
        image = GetComponent<Image>();
        button = GetComponent<Button>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Tinting is skipped if either component is absent, but the hold events still fire.
        if (image && button)
        {
            image.color = button.colors.pressedColor;
        }
        isDown = true;
        StartCoroutine(ValueChanging());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (image && button)
        {
            image.color = button.colors.normalColor;
        }
        isDown = false;
        // This stops every coroutine on this component, not only ValueChanging.
        StopAllCoroutines();
    }

    IEnumerator ValueChanging()
    {
        onHoldingButtonDown.Invoke();
        yield return new WaitForSeconds(activatingTime);

        // For a 0.7 s hold, events fire at about 0, 0.55, 0.6, 0.65 and 0.7 s, subject to frame
        // timing.
        while (isDown)
        {
            yield return new WaitForSeconds(deltaTime);
            onHoldingButtonDown.Invoke();
        }
    }

    public void Test()
    {
        print("dafadfadfadfadfdf");
    }
}
