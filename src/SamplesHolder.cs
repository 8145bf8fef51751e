using UnityEngine;

/// <summary>
/// Prefabs the game instantiates from code.
/// </summary>
public class SamplesHolder : MonoBehaviour
{
    public static SamplesHolder instance;

    public GameObject boxCollider;
    public GameObject blockDestroyByMagicBall;
    public GameObject textObject;
    public GameObject dropSample;
    public GameObject comboSample;
    public GameObject ballGoldenVfx;
    public DropD magicDropD;

    /// <summary>
    /// Text of the floating text sample, which TextSpawner copies.
    /// </summary>
    public string textObjectString
    {
        get
        {
            return textObject.GetComponentInChildren<TextMesh>(true).text;
        }
        set
        {
            textObject.GetComponentInChildren<TextMesh>(true).text = value;
        }
    }

    private void Awake()
    {
        instance = this;
    }
}
