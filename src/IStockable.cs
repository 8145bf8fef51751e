/// <summary>
/// Marks a slot that Backpack.AddItem may fill.
/// </summary>
public interface IStockable
{
}
