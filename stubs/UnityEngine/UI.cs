// Stand-in for Unity's UI components (UnityEngine.UI); they hold values only, no rendering/audio/physics engine.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, pressedColor;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, pressedColor = new Color(0.78f, 0.78f, 0.78f) };
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The event data is ignored, so a click with any pointer button invokes onClick,
            // unlike Unity, which acts only on the left button.
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on = true;
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100), spacing;
        public RectOffset padding = new RectOffset();
    }
}
