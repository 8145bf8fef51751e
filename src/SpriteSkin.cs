/*
 * Skin that swaps a SpriteRenderer's sprite by the chosen skin's index.
 */
using UnityEngine;

public class SpriteSkin : Skin
{
    public Sprite[] sprites;
    SpriteRenderer spriteR;

    public override void ChangeSkin()
    {
        // The renderer is looked up on first use. Skin indexes past the sprites array clear the
        // sprite.
        if(spriteR == null)
        {
            spriteR = GetComponent<SpriteRenderer>();
        }
        if (spriteR != null)
        {
            if ((int)Skin.SkinType < sprites.Length)
            {
                spriteR.sprite = sprites[(int)Skin.SkinType];
            }
            else
            {
                spriteR.sprite = null;
            }
        }
    }
}
