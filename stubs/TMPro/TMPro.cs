// Stand-in for TextMesh Pro's text components (TMPro); they hold values only, no rendering/audio/physics engine.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    /// <summary>
    /// Only two modes; TextMesh Pro also has Ellipsis, Masking and more.
    /// </summary>
    public enum TextOverflowModes { Overflow, Truncate }

    public class TMP_FontAsset : ScriptableObject { }

    public class TMP_Text : Graphic
    {
        public string text = "";
        public float fontSize = 36f;
        public TMP_FontAsset font;
        public TextAlignmentOptions alignment;
        public TextOverflowModes overflowMode;
        public bool enableWordWrapping = true;
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
