/*
 * Exposes this object's TextMeshProUGUI through a static field set in Awake.
 */
using TMPro;
using UnityEngine;

public class BulletCounter : MonoBehaviour
{
    public static TextMeshProUGUI Text;

    private void Awake()
    {
        Text = GetComponent<TextMeshProUGUI>();
    }
}
