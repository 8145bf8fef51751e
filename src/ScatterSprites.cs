/*
 * Creates count child objects named Ore, each with a SpriteRenderer showing a randomly chosen
 * sprite, placed at random within an area centred on offset.
 */
using UnityEngine;

/// <summary>
/// Scatters ore sprites over a block.
/// </summary>
public class ScatterSprites : MonoBehaviour
{
    public void Spawn(Sprite[] sprites, Vector2 area, Vector2 offset, int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject ore = new GameObject("Ore");
            ore.transform.SetParent(transform, false);
            // Each axis spans offset plus or minus half the area, so area.x 2 and offset.x 1 give
            // x from 0 to 2.
            ore.transform.localPosition = new Vector3(
                offset.x + Random.Range(-0.5f, 0.5f) * area.x,
                offset.y + Random.Range(-0.5f, 0.5f) * area.y, 0f);
            ore.AddComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
        }
    }
}
