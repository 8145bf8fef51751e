/*
 * Shows a reward summary through write-only Gold and Tools properties. A positive amount is
 * written with a plus sign, shows its icon and opens the panel if it is closed. Zero or less hides
 * that icon and leaves the text and the panel as they were. Awake publishes the instance so other
 * code can reach it.
 */
using TMPro;
using UnityEngine;

public class YouGotPanel : MonoBehaviour
{
    public TextMeshProUGUI gold,tools;
    public GameObject goldImage,toolsImage;
    public GameObject panel;
    public static YouGotPanel instance;
    public int Gold
    {
        set
        {
            if(value > 0)
            {
                gold.text = "+" + value.ToString();
                goldImage.SetActive(true);
                if (!panel.activeInHierarchy)
                {
                    panel.SetActive(true);
                }
            }
            else
            {
                goldImage.SetActive(false);
            }
            
        }
    }
    public int Tools
    {
        set
        {
            if(value > 0)
            {
                tools.text = "+" + value.ToString();
                toolsImage.SetActive(true);

                if (!panel.activeInHierarchy)
                {
                    panel.SetActive(true);
                }
            }
            else
            {
                toolsImage.SetActive(false);
            }
            
        }
    }

    private void Awake()
    {
        instance = this;
    }
}
