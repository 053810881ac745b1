// Stand-in for the AdMob Android ads plug-in: keeps the banner's state for the host to show; no ad is fetched.
public static class AdMobAndroid
{
    public static bool hasBanner;
    public static bool hidden;

    public static bool visible { get { return hasBanner && !hidden; } }

    public static void refreshAd() { hasBanner = true; }
    public static void destroyBanner() { hasBanner = false; }
    public static void hideBanner(bool hide) { hidden = hide; }
}
