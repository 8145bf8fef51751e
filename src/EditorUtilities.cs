/*
 * Editor-time helpers, run from the component's context menu, for moving UI from legacy Text to
 * TextMeshPro. UItoTMPro works in three passes. It snapshots each active Text's settings into
 * TextDataTransfer records, destroys the Text components, then adds a TextMeshProUGUI to each
 * freed GameObject and replays the snapshot onto it. The public arrays keep the results of the
 * last run so they can be inspected. ChangeFont applies the same tmProFontAsset that the
 * conversion uses.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;


public class EditorUtilities : MonoBehaviour
{
    /// <summary>
    /// Filled by UItoTMPro with the GameObject that owned each Text, so a component can be re-added
    /// there after the Text is gone.
    /// </summary>
    public GameObject[] spottedObjs;
    public Text[] spottedTexts;

    /// <summary>
    /// Snapshot of each Text's settings, taken before the Text is destroyed.
    /// </summary>
    public TextDataTransfer[] transfers ;

    /// <summary>
    /// TextMeshProUGUI components created by the last conversion, one per converted Text.
    /// </summary>
    public TextMeshProUGUI[] pros ;

    /// <summary>
    /// Font given to every component UItoTMPro creates and to every TextMeshProUGUI ChangeFont
    /// reaches.
    /// </summary>
    public TMP_FontAsset tmProFontAsset;

    public Text[] texts;


    [ContextMenu("FindText")]
    public void FindTexts()
    {
        // Resources.FindObjectsOfTypeAll returns inactive objects and prefab assets as well as
        // active scene objects.
        texts = Resources.FindObjectsOfTypeAll<Text>();
    }

    [ContextMenu("ForeignToPro")]
    public void Foreign()
    {
      
    }
    [ContextMenu("ChangeFont")]
    public void ChangeFont()
    {
        // Because FindObjectsOfTypeAll is used, inactive objects and prefab assets also receive
        // the new font.
        foreach (TextMeshProUGUI pro in Resources.FindObjectsOfTypeAll<TextMeshProUGUI>())
        {
            pro.font = tmProFontAsset;
        }
    }

    [ContextMenu("TextToTextMeshPro")]
    public void UItoTMPro()
    {
        //1: Store content, color, size, alignment and overflow settings.
        spottedTexts = GameObject.FindObjectsOfType<Text>();
        // All four arrays share this length, so index i refers to the same Text in all three
        // passes.
        spottedObjs = new GameObject[spottedTexts.Length];

        transfers = new TextDataTransfer[spottedTexts.Length];
        pros = new TextMeshProUGUI[spottedTexts.Length];

        for (int i = 0; i < spottedTexts.Length; i++)
        {
            if (spottedTexts[i] != null)
            {
                spottedObjs[i] = spottedTexts[i].gameObject;
                transfers[i] = new TextDataTransfer();
                transfers[i].text = spottedTexts[i].text;
                transfers[i].color = spottedTexts[i].color;
                transfers[i].size = spottedTexts[i].fontSize;
                transfers[i].anchor = spottedTexts[i].alignment;
                // True when horizontal overflow is set to Overflow rather than Wrap.
                transfers[i].wraping = spottedTexts[i].horizontalOverflow == HorizontalWrapMode.Overflow;
                // The vertical overflow flag later drives both word wrapping and the TextMeshPro
                // overflow mode.
                transfers[i].overflow = spottedTexts[i].verticalOverflow == VerticalWrapMode.Overflow;
            }
        }

        //2: Delete static text type, keeping only the locations where they were located.
        foreach (Text current in spottedTexts)
        {
            // DestroyImmediate removes the Text at once. A GameObject can hold only one Graphic,
            // so AddComponent<TextMeshProUGUI> below could not succeed while the Text remained.
            DestroyImmediate(current);
        }

        //3: Replace the static text contents with text mesh pro. 

        for (int i = 0; i < spottedObjs.Length; i++)
        {
            //add text mesh pro
            pros[i] = spottedObjs[i].AddComponent<TextMeshProUGUI>();
            // 1. Content
            pros[i].text = transfers[i].text;
            //2. Color
            pros[i].color = transfers[i].color;
            // 3. size
            pros[i].fontSize = transfers[i].size;
            //4. overflow :: vertical overflow enabled :: wrap and truncate
            pros[i].enableWordWrapping = transfers[i].overflow;
            // For example, verticalOverflow Overflow gives overflow true, so wrapping is on and
            // excess text is truncated. Truncate gives false, so wrapping is off and text spills
            // past the rect.
            if (transfers[i].overflow)
            {
                pros[i].overflowMode = TextOverflowModes.Truncate;
            } else
            {
                pros[i].overflowMode = TextOverflowModes.Overflow;
            } 

            // 5. font 
            pros[i].font = tmProFontAsset;
            // 6. pivot!!! 
            //   1. Top Left 2. Top 3. Top Right 4. Left  5.Center 6. Right 7. Bottom Left 8. Bottom 9. Bottom Right

            //UPPER_LEFT
            if (transfers[i].anchor == TextAnchor.UpperLeft)
            {
                // The nine checks cover every TextAnchor value. Upper and Lower map to Top and
                // Bottom, while the middle row maps to plain Left, Center and Right.
                pros[i].alignment = TextAlignmentOptions.TopLeft;
            }

            //UPPER_CENTER
            if (transfers[i].anchor == TextAnchor.UpperCenter)
            {
                pros[i].alignment = TextAlignmentOptions.Top;
            }

            //UPPER_RIGHT
            if (transfers[i].anchor == TextAnchor.UpperRight)
            {
                pros[i].alignment = TextAlignmentOptions.TopRight;
            }

            //MIDDLE_LEFT
            if (transfers[i].anchor == TextAnchor.MiddleLeft)
            {
                pros[i].alignment = TextAlignmentOptions.Left;
            }

            //MIDDLE_CENTER
            if (transfers[i].anchor == TextAnchor.MiddleCenter)
            {
                pros[i].alignment = TextAlignmentOptions.Center;
            }

            // MIDDLE_RIGHT
            if (transfers[i].anchor == TextAnchor.MiddleRight)
            {
                pros[i].alignment = TextAlignmentOptions.Right;
            }

            // LOWER_LEFT == Bottom Left
            if (transfers[i].anchor == TextAnchor.LowerLeft)
            {
                pros[i].alignment = TextAlignmentOptions.BottomLeft;
            }
            // LOWER_CENTER

            if (transfers[i].anchor == TextAnchor.LowerCenter)
            {
                pros[i].alignment = TextAlignmentOptions.Bottom;
            }

            //LOWER_RIGHT
            if (transfers[i].anchor == TextAnchor.LowerRight)
            {
                pros[i].alignment = TextAlignmentOptions.BottomRight;
            }
        }
    }

    /// <summary>
    /// Serializable so the transfers array is shown and saved in the inspector.
    /// </summary>
    [Serializable]
    public class TextDataTransfer
    {
        public TextAnchor anchor;
        /// <summary>
        /// These defaults are replaced during conversion, since UItoTMPro assigns every field from
        /// the source Text.
        /// </summary>
        public string text = string.Empty;
        public Color color = Color.white;
        public int size = 10;
        public bool wraping = true;
        public bool overflow = true;
    }

}
