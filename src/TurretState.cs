/// <summary>
/// reloading is the idle time between volleys; MouseSearching is aiming while the pointer is held.
/// </summary>
public enum TurretState
{
    reloading,
    MouseSearching
}
