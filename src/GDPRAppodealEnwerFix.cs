/// <summary>
/// Holds one shared string constant, a scene name for other code.
/// </summary>
public static class GDPRAppodealEnwerFix
{
    public const string appodealGPDRSceneName = "AppodealGDPR";
}
