using UnityEngine;
using System.Linq;

/// <summary>
/// Class providing instance management for GoogleAnalyticsV4
/// </summary>
public class GoogleAnalyticsManager : MonoBehaviour
{
	/// <summary>
	/// States whether or not the plugin has been initialized
	/// </summary>
	private static bool _initialized;

	/// <summary>
	/// States whether or not a session has been started.
	/// </summary>
	private static bool _sessionStarted;

	/// <summary>
	/// Records the last screen/scene name.  This is used whenever the game is resumed from being suspended or idle.
	/// </summary>
	private static string _lastScreenName;

	/// <summary>
	/// Holds the singleton instance of the manager
	/// </summary>
	private static GoogleAnalyticsManager _instance;

    /// <summary>
    /// Assures only one GoogleAnalyticsManager will be created, or it will destroy itself.
    /// </summary>
    void Awake()
    {
        if (!_instance)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
            InitGoogleAnalytics();
            LogScreen();
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }

    /// <summary>
    /// Initializes the Google Analytics plugin.
    /// </summary>
    private static void InitGoogleAnalytics()
    {
        _initialized = true;
        var obj = new GameObject("GoogleAnalyticsV4");
        // The component is added while the object is inactive, so its fields are set before its
        // Awake runs when the object becomes active.
        obj.SetActive(false);
        obj.name = "GAv4";
        GoogleAnalyticsV4 googleAnalytics = obj.AddComponent<GoogleAnalyticsV4>();
        googleAnalytics.bundleVersion = Application.version;
        googleAnalytics.bundleIdentifier = Application.identifier;
        googleAnalytics.productName = Application.productName;
        googleAnalytics.androidTrackingCode = "YOUR_ANDROID_TRACKING_CODE";
        googleAnalytics.IOSTrackingCode = "YOUR_IOS_TRACKING_CODE";
        googleAnalytics.otherTrackingCode = "";
        googleAnalytics.logLevel = GoogleAnalyticsV4.DebugMode.WARNING;
        googleAnalytics.sendLaunchEvent = true;
        obj.SetActive(true);
    }

    /// <summary>
    /// Handles special events that need to be called when the game resumes from being suspended or idle.
    /// This includes sending a page view when the screen/scene should update.
    /// </summary>
    private void OnGameActivated(int inactiveDuration)
    {
        if (!_initialized)
            return;

        LogScreen();
    }

    /// <summary>
    /// Marks the last screen as away when Unity is suspended or idle.
    /// </summary>
    private void OnGameDeactivated()
    {
        if (!_initialized)
            return;

        // After "Away", the next LogScreen sees a different name and sends the current screen
        // again.
        _lastScreenName = "Away";
    }

    /// <summary>
    /// Logs page views.
    /// </summary>
    static void LogScreen()
    {
        if (!_initialized)
        {
            return;
        }

        string screenName = "";

        Debug.Log("Logging screen: " + Application.loadedLevelName);
        // Any scene whose name contains "MainMenu" is logged under one fixed name.
        if (Application.loadedLevelName.Contains("MainMenu"))
        {
            screenName = "Main Menu Scene";
        }
        else
        {
            screenName = Application.loadedLevelName;
        }

        // A repeat of the same screen name is not sent again.
        if (_lastScreenName != screenName)
        {
            _lastScreenName = screenName;

            //Page view can be swapped out with different hit types, please read the API reference
            GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder().SetScreenName(_lastScreenName));
        }
    }
}
