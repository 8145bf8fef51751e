/*
 * A ScriptableObject asset, created from a SoundTheme entry in the editor's Create menu, that
 * groups audio clips and volume values by game area so playback code can read them.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "SoundTheme")]
public class SoundTheme : ScriptableObject
{
    /// <summary>
    /// Header attributes only group the fields in the inspector; they do not change the stored
    /// data.
    /// </summary>
    [Header("Backpack")]
    public AudioClip BackPack_Open;
    public AudioClip BackPack_Close;
    /// <summary>
    /// No range attribute limits the volume floats, so any value can be entered in the inspector.
    /// </summary>
    public float Backpack_Volume;

    public AudioClip slotTake;
    public AudioClip slotDrop;
    public AudioClip slotDrag;
    public AudioClip slotNoSpace;

    public float BackPackSlotVolume;
    public AudioClip InventoryIsFull;
    public float InventoryIsFullVolume;

    [Header("Block")]
    public AudioClip BlockDestroy;
    public float BlockDestroyVolume;
    public AudioClip BlockDestroyByTurret;
    public float BlockDestroyByTurretVolume;
    public AudioClip Block_Hit;
    public float Block_HitVolume;
    public AudioClip Block_Spawn;

    [Header("Drop")]
    public AudioClip spawn;
    public float spawnVolume;
    /// <summary>
    /// BackpackAudio plays this clip with PlayOneShot, reaching the asset through
    /// SoundManager.SoundTheme.
    /// </summary>
    public AudioClip pickUp;
    public float pickUpVolume;
    public AudioClip GoldCoin;
    public float GoldCoinVolume;

    [Header("PowerUp")]
    public AudioClip HP_PickUp;
    public float HP_PickUp_Volume;

    [Header("Craft")]
    public AudioClip CraftLevelUp;
    public float CraftLevelUpVolume;

    [Header("Smelter")]
    public AudioClip productReady;
    public float productReadyVolume;

    [Header("Bullets")]
    public AudioClip Shot;
    public float ShotVolume;

    [Header("Abilities")]
    public AudioClip Lighting;
    public float LightingVolume;
}
