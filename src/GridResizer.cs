using UnityEngine;
using UnityEngine.UI;

public class GridResizer : MonoBehaviour
{
    public GridLayoutGroup grid;
    public int referenceSlotPixelSize = 100;
    public int referenceXWidth = 1080;

    void Start()
    {
        grid = GetComponent<GridLayoutGroup>();
        // Scale factor from screen width; at 1080 pixels wide with defaults, it is 100/1080 times
        // 1080 = 100.
        float scaleFactor = (Screen.width * 1f * referenceSlotPixelSize) / referenceXWidth;

        //Resize Padding
        grid.padding.left = (int)(grid.padding.left * scaleFactor);
        grid.padding.right = (int)(grid.padding.right * scaleFactor);
        grid.padding.top = (int)(grid.padding.top * scaleFactor);
        grid.padding.bottom = (int)(grid.padding.bottom * scaleFactor);

        //Resize Cell and Spacing
        grid.cellSize = grid.cellSize * scaleFactor;
        grid.spacing = grid.spacing * scaleFactor;

    }
}
