/*
 * Fires the static onMousePositionChanged event once in each frame where the pointer's screen
 * position differs at all from where it last moved.
 */
using UnityEngine;
using UnityEngine.Events;

public class MouseManager : MonoBehaviour
{
    public static UnityEvent onMousePositionChanged = new UnityEvent();

    Vector3 lastPosition;

    void Update()
    {
        if (Vector3.SqrMagnitude(Input.mousePosition - lastPosition) > 0f)
        {
            lastPosition = Input.mousePosition;
            onMousePositionChanged.Invoke();
        }
    }
}
