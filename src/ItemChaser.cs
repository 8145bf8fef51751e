using UnityEngine;

/// <summary>
/// Image of the dragged item that follows the pointer; hidden until a drag starts.
/// </summary>
public class ItemChaser : MonoBehaviour
{
    public static ItemChaser instance;
    public ItemMB itemMB;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }
}
