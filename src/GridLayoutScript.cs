/*
 * Splits the canvas evenly into cells at start; for example, a 1080×1920 canvas with col 3 and row
 * 4 gives 360×480 cells.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridLayoutScript : MonoBehaviour
{
    public RectTransform canvas;
    public int col;
    public int row;

    void Start()
    {
        GridLayoutGroup layout = this.gameObject.GetComponent<GridLayoutGroup>();
        layout.cellSize = new Vector2(canvas.rect.width/col,canvas.rect.height/row);
    }
}
