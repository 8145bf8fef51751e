/// <summary>
/// Names four turret states: ready, shooting, waiting and moving. The enum is serializable, so
/// fields of this type can be saved and edited in the inspector.
/// </summary>
[System.Serializable]
public enum TurretStates
{
    Ready,
    Shooting,
    Waiting,
    Moving
}
