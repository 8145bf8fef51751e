/*
 * Holds one slot's item type and count and displays them through a Text and an Image. Callers
 * change dropD and count directly, then call UpdateItemVisual, TurnOn or TurnOff to keep the
 * display in step.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemMB : MonoBehaviour
{
    public int count;
    public SlotMB slot;
    public Text textGO;
    public Image imageGO;
    public DropD dropD;

    public void Awake()
    {
        // Falls back to the first child Text when none was assigned.
        if (textGO == null)
        {
            textGO = GetComponentInChildren<Text>();
        }
    }

    public void UpdateItemVisual()
    {
        if (dropD != null)
        {
            textGO.text = count.ToString();
            imageGO.sprite = dropD.sprite;
        }
    }

    public void PutNullDropD()
    {
        dropD = null;
        count = 0;
        TurnOff();
    }

    public void PutDropD(DropD dropD)
    {
        this.dropD = dropD;
        imageGO.sprite = dropD.sprite;
    }

    public void TurnOn()
    {
        textGO.gameObject.SetActive(true);
        imageGO.gameObject.SetActive(true);
    }

    public void TurnOff()
    {
        textGO.gameObject.SetActive(false);
        imageGO.gameObject.SetActive(false);
    }
}
