/*
 * Copies the two inspector-assigned sprite atlases into static fields on Awake and OnEnable, so
 * other code can read them statically.
 */
using UnityEngine;
using UnityEngine.U2D;

public class AtlasManager : MonoBehaviour
{
    public SpriteAtlas drops;
    public static SpriteAtlas Drops;
    public SpriteAtlas gui;
    public static SpriteAtlas Gui;

    void Awake()
    {
        Init();
    }

    void OnEnable()
    {
        Init();
    }

    private void Init()
    {
        Drops = drops;
        Gui = gui;
    }
}
