/*
 * Deactivates the assigned object whenever Escape is pressed, checked once per frame.
 */
using UnityEngine;

public class BlackBGCloserEscapeHide : MonoBehaviour
{
    public GameObject objToHide;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            objToHide.SetActive(false);
        }
    }
}
