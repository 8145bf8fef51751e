/*
 * Inventory slot view showing a DropD's sprite and count. Setting the item shows or hides the
 * visuals. Setting the count to zero either dims the slot or empties it, depending on
 * leaveDropDIfCountIsZero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SlotForDropD : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI countText;
    [SerializeField] Image itemImage;
    public bool leaveDropDIfCountIsZero = false;
    [HideInInspector] DropD dropd; 
    int count = 0;

    public void Awake()
    {
        // Unassigned references fall back to the first matching component on this object or its
        // children.
        if (countText == null)
        {
            countText = GetComponentInChildren<TextMeshProUGUI>();
        }
        if(itemImage == null)
        {
            itemImage = GetComponentInChildren<Image>();
        }
    }

    public DropD Dropd
    {
        get
        {
            return dropd;
        }
        set
        {
            dropd = value;
            // Null empties the slot and hides the image and the count text.
            if (value == null)
            {
                itemImage.sprite = null;
                itemImage.gameObject.SetActive(false);
                countText.gameObject.SetActive(false);
            }
            else
            {
                itemImage.sprite = value.sprite;
                itemImage.gameObject.SetActive(true);
                countText.gameObject.SetActive(true);
            }
        }
    }

    public int Count
    {
        get
        {
            return count;
        }
        set
        {
            count = value;

            // Example: a count of 0 with the flag set gives a half-transparent image with no count
            // text. Without the flag the slot clears entirely.
            if (count > 0)
            {
                itemImage.color = Color.white;
                countText.gameObject.SetActive(true);
            }
            else
            {
                if (leaveDropDIfCountIsZero)
                {
                    itemImage.color = new Color(1, 1, 1, 0.5f);
                    countText.gameObject.SetActive(false);
                }
                else
                {
                    Dropd = null;
                }
            }

            // The text is updated even when hidden, so it reads 0 after the slot empties.
            countText.text = value.ToString();
        }
    }

    public void AddDropD(int _count)
    {
        // Adding does nothing to an empty slot; use SetDropD to fill one.
        if(Dropd != null)
        {
            Count += _count;
        }
    }

    public void SetDropD(DropD _dropd, int _count)
    {
        // The item is set before the count, so a zero count can still empty or dim the slot
        // afterwards.
        Dropd = _dropd;
        Count = _count;
    }

    public void Clear()
    {
        Dropd = null;
    }
}
