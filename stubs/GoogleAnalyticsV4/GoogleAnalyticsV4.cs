// Stand-in for the analytics plug-in, not the plug-in itself: it records and logs each screen view
// and sends nothing anywhere.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public enum DebugMode { ERROR, WARNING, INFO, VERBOSE }

    public static GoogleAnalyticsV4 instance;

    public string androidTrackingCode;
    public string IOSTrackingCode;
    public string otherTrackingCode;
    public string productName;
    public string bundleIdentifier;
    public string bundleVersion;
    public DebugMode logLevel;
    public bool sendLaunchEvent;

    /// <summary>Every screen view logged so far, in order.</summary>
    public readonly List<string> ScreensLogged = new List<string>();

    private void Awake()
    {
        instance = this;
    }

    public void LogScreen(AppViewHitBuilder builder)
    {
        ScreensLogged.Add(builder.ScreenName);
        Debug.Log("Analytics: screen view \"" + builder.ScreenName + "\" (stand-in, nothing sent)");
    }
}

public class AppViewHitBuilder
{
    public string ScreenName { get; private set; }

    public AppViewHitBuilder SetScreenName(string screenName)
    {
        ScreenName = screenName;
        return this;
    }
}
