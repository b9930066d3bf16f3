// Stand-in for the ads SDK's logger (AdDebug): not the SDK's code; a plain deterministic replacement.
using UnityEngine;

public static class AdDebug
{
    public static void LogWarning(object message)
    {
        Debug.LogWarning("[ad] " + message);
    }
}
