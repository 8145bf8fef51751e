/*
 * Writes the frame rate each frame, e.g. deltaTime 0.016 gives (int)62.5 = 62.
 */
using TMPro;
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    public TextMeshProUGUI text;

    void Update()
    {
        text.text = ((int)(1f / Time.deltaTime)).ToString() + " FPS";
    }
}
