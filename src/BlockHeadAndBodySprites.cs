/*
 * Wraps a head SpriteRenderer on this object and a body SpriteRenderer on its first child,
 * fetching each lazily on first access. Setting Color records the value and tints both renderers.
 */
using UnityEngine;

public class BlockHeadAndBodySprites : MonoBehaviour
{
    private SpriteRenderer head;
    private SpriteRenderer body;
    private Color color = Color.white;

    public SpriteRenderer Head
    {
        get
        {
            if (head == null)
            {
                head = GetComponent<SpriteRenderer>();
            }
            return head;
        }

        set
        {
            head = value;
        }
    }

    public SpriteRenderer Body
    {
        get
        {
            if (body == null)
            {
                // Assumes the body is at child index 0; if there are no children, GetChild throws.
                body = transform.GetChild(0).GetComponent<SpriteRenderer>();
            }
            return body;
        }

        set
        {
            body = value;
        }
    }

    public Color Color
    {
        get
        {
            return color;
        }
        set
        {
            color = value;
            Head.color = value;
            Body.color = value;
        }
    }
}
