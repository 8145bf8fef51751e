using System;
using UnityEngine;

/// <summary>
/// Block look. Sprite arrays hold the 100, 75, 50 and 25 % stages; a null stage is skipped.
/// </summary>
[Serializable]
public class GraphicD
{
    public Sprite[] headSprites = new Sprite[4];
    public Sprite[] bodySprites = new Sprite[4];
    public GameObject destroyVfx;
    public GameObject overallVfx;
    public GameObject hitVfx;
    public AnimationClip hitAnimation;
}
