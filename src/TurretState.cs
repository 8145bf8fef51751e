/// <summary>
/// reloading is the idle time between volleys; MouseSearching is aiming while the pointer is held;
/// shooting is the volley's flight, from the release until its balls are back.
/// </summary>
public enum TurretState
{
    reloading,
    MouseSearching,
    shooting
}
