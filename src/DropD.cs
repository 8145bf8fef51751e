using UnityEngine;

/// <summary>
/// An item: inventory data, smelting data (product, ore and fuel per batch) and drop count.
/// </summary>
[CreateAssetMenu(fileName = "DropD", menuName = "DropD")]
public class DropD : ScriptableObject
{
    public int id;
    public string title;
    public Sprite sprite;
    public int MaxStack = 1;
    public string inventoryTips;
    public int spawnWave;
    public DropD product;
    public int oreCountForProduct = 1;
    public int fuelPowerForProduct = 1;
    public int fuelPower;
    public float smeltTime;
    public int dropCount = 1;
}
