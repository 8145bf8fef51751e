using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A kind of block: its look, scattered ores, collider, damage to the turret and drops.
/// </summary>
[CreateAssetMenu(fileName = "BlockD", menuName = "BlockD")]
public class BlockD : ScriptableObject
{
    public string title;
    public GraphicD graphic = new GraphicD();
    public Sprite[] ores;
    public int count;
    public BlockColliderType colliderType;
    public int damage = 1;
    public List<DropD> drops = new List<DropD>();
    /// <summary>
    /// How many times drops is spawned; 0 spawns none.
    /// </summary>
    public int dropsMultiplier = 1;
}
