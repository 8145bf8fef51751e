namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Screen placement options whose members carry explicit integer values rather than default
    /// ordinals.
    /// </summary>
    public enum Gravity {
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1,
    };
}
