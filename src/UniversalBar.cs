/*
 * Draws a value as a bar by resizing an Image along one axis, and can move a marker to the bar's
 * end. SetValue clamps to minValue..maxValue, raises onValueChanged and scales the image's
 * starting size by value over maxValue. AddValue offsets from the current value. The first
 * SetValue call, made from Awake with the serialized value, records the starting size and sets the
 * pivot at the fixed edge.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class FloatEvent : UnityEngine.Events.UnityEvent<float> { }
public class UniversalBar : MonoBehaviour
{
    public bool vertical;
    [SerializeField]
    private float value;
    public float minValue;
    public float maxValue = 10;
    public float Value
    {
        get
        {
            return value;
        }
    }

    public Image barImage;
    Vector2 startSize;

    public FloatEvent onValueChanged;
    public RectTransform topPoint;

    /// <summary>
    /// Serves only as a first-call marker and holds this component once set.
    /// </summary>
    private UniversalBar instance;
    private void Awake()
    {
        SetValue(value);
    }

    public void SetValue(float newValue)
    {
        if (instance == null)
        {
            instance = this;
            startSize = barImage.rectTransform.sizeDelta;
            if (vertical)
            {
                // A pivot of (0.5, 0) anchors the bottom center, so height grows upward. The
                // horizontal branch's (0, 0.5) anchors the left middle, so width grows rightward.
                barImage.rectTransform.pivot = Vector2.right * 0.5f;
            }
            else
            {
                barImage.rectTransform.pivot = Vector2.up * 0.5f;
            }
        }
        value = Mathf.Clamp(newValue, minValue, maxValue);
        onValueChanged?.Invoke(value);
        if (vertical)
        {
            // For example, maxValue 10, value 4 and a start height of 200 give a height of 80.
            // minValue only clamps; it does not shift the zero point.
            barImage.rectTransform.sizeDelta = new Vector2(startSize.x, startSize.y * value / maxValue);
            if (topPoint)
            {
                topPoint.localPosition = new Vector3(topPoint.localPosition.x, startSize.y * value / maxValue, topPoint.localPosition.z);
            }
        }
        else
        {
            barImage.rectTransform.sizeDelta = new Vector2(startSize.x * value / maxValue, startSize.y);
            if (topPoint)
            {
                topPoint.localPosition = new Vector3(startSize.x * value / maxValue, topPoint.localPosition.y, topPoint.localPosition.z);
            }
        }
    }

    public void AddValue(float addValue)
    {
        SetValue(value + addValue);

    }
}
