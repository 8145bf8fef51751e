/// <summary>
/// How many units a block drops when its list holds a single item type.
/// </summary>
public static class DropDCount
{
    public static int GetDropCount(DropD dropD)
    {
        return dropD.dropCount;
    }
}
