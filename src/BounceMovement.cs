/// <summary>
/// The bouncing movement of bullet and bug balls; the last hit and its reflection live in Movement.
/// </summary>
public class BounceMovement : Movement
{
}
