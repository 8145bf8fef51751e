// Stand-in for the Appodeal ads glue: records whether the banner is shown; no ads.
using UnityEngine;

public static class AppodealInitializer
{
    public static bool BannerShown;

    public static void ShowBanner() { SetBanner(true); }
    public static void HideBanner() { SetBanner(false); }

    static void SetBanner(bool shown)
    {
        BannerShown = shown;
        Debug.Log("Appodeal banner " + (shown ? "shown" : "hidden"));
    }
}
