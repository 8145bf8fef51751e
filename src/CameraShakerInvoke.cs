/*
 * Shakes the main camera's Shaker with speed and deltaY each time this object is enabled.
 */
using UnityEngine;

public class CameraShakerInvoke : MonoBehaviour
{
    public float speed = 2f;
    public float deltaY = 0.2f;

    private void OnEnable()
    {
        Camera.main.GetComponent<Shaker>().Shake(speed, deltaY);
    }
}
