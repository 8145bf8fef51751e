/// <summary>
/// Marks a slot that items may be swapped into.
/// </summary>
public interface ISwitchableSlot
{
}
