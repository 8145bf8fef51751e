/// <summary>
/// Names two comparison directions, greater-or-equal and less-or-equal, for code that must choose
/// one.
/// </summary>
public enum CompareEnums
{
    greaterOrEqual,
    lessOrEqual
}
