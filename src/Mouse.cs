/*
 * Converts the pointer's screen position to world space through the main camera.
 */
using UnityEngine;

public static class Mouse
{
    public static Vector3 MouseWorldPos()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
