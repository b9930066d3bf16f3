// Stand-in for the ads SDK's utility flags (AdUtility): not the SDK's code; a plain deterministic replacement.

/// <summary>Ads are on in this build.</summary>
public static class AdUtility
{
    public static bool IsAd
    {
        get { return true; }
    }
}
