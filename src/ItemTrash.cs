/*
 * Shrinks the item's object by half a unit of scale per second, so it vanishes after two seconds.
 * It then restores the scale, clears the item's type and count, hides its visuals and removes this
 * component.
 */
using UnityEngine;
using UnityEngine.UI;


public class ItemTrash : MonoBehaviour
{
    public ItemMB item;
    private Vector3 startScale;

    private void Awake()
    {
        item = GetComponent<ItemMB>();
        transform.localScale = Vector3.one;
    }

    private void Start()
    {
    }

    private void Update()
    {
        transform.localScale -= Time.deltaTime * Vector3.one * 0.5f;
        if (transform.localScale.x <= 0f)
        {
            transform.localScale = Vector3.one;
            item.dropD = null;
            item.count = 0;
            item.imageGO.gameObject.SetActive(false);
            item.textGO.gameObject.SetActive(false);
            Destroy(this);
        }
    }
}
