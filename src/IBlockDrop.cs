/// <summary>
/// Marks a slot that is never a drop target.
/// </summary>
public interface IBlockDrop
{
}
