/*
 * Holds inspector references to a transform, a text label and an image.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChanceSample : MonoBehaviour
{
    public Transform transformation;
    public TextMeshProUGUI text;
    public Image sprite;
}
