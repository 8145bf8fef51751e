/// <summary>
/// none keeps the prefab's own collider; box adds SamplesHolder's box collider.
/// </summary>
public enum BlockColliderType
{
    none,
    box
}
