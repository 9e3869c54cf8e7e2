/*
 * Records every message Unity logs, together with device and application details, and sends them
 * with a screenshot as one HTML page to a server. HandleLog is hooked to
 * Application.logMessageReceived while the component is enabled. ExportLog waits for the end of
 * the frame, captures the screen as a base64 PNG, builds the page from the header and the logs,
 * posts it and then opens the server address. The log list and header are static, so every
 * instance shares them and they persist for the life of the process.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using UnityEngine.Networking;
using UnityEngine.UI;


public class QALogger : MonoBehaviour
{
    /// <summary>
    /// Set after Awake subscribes, so the OnEnable that follows Awake does not subscribe a second
    /// time; OnDisable clears it so a later OnEnable subscribes again.
    /// </summary>
    private bool enabledToLog;
    private static List<QALog> logs = new List<QALog>();
    private static Dictionary<string, string> header = new Dictionary<string, string>();

    private bool collapse = false;

    /// <summary>The log server's address; the page is posted to its save.php.</summary>
    [SerializeField] private string ServerUrl = "http://203.0.113.10:80/";

    void Awake()
    {
        Application.logMessageReceived += HandleLog;
        StartLogFile();
        enabledToLog = true;

    }

    void OnEnable()
    {
        if (!enabledToLog)
        {
            Application.logMessageReceived += HandleLog;
            StartLogFile();
        }
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
        enabledToLog = false;
    }

    public void ExportLog()
    {
        StartCoroutine(RecordFrame());
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        AddLog(logString, stackTrace, type);
    }

    void AddLog(string logString, string stackTrace, LogType type)
    {
        var log = new QALog();
        log.log = logString;
        log.stackTrace = stackTrace;
        log.type = type;
        // Stores ticks of local time, which GetLogsAsHtml turns back into a DateTime and shows as
        // HH:mm:ss.
        log.timeStamp = DateTime.Now.Ticks;
        log.occurence = 1;
        // The same message, stack trace and type always give the same hashCode, because
        // GetHashCode joins those three strings.
        log.hashCode = log.GetHashCode();
        // collapse starts false, so each received message is appended as its own entry with
        // occurence 1.
        if (collapse)
        {
            if (logs.Contains(log))
            {
                logs[logs.IndexOf(log)].occurence++;
            }
            else
            {
                logs.Add(log);
            }
        }
        else
            logs.Add(log);
    }

    void StartLogFile()
    {
        LogHeader();
    }

    void LogHeader()
    {
        // The block adds 23 keys to the static header; once they are all there later calls skip
        // it, which keeps Dictionary.Add from throwing on keys it already holds.
        if (header.Count < 23)
        {
            header.Add("SystemInfo.deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier);
            header.Add("SystemInfo.deviceModel", SystemInfo.deviceModel);
            header.Add("SystemInfo.deviceName", SystemInfo.deviceName);
            header.Add("SystemInfo.deviceType", SystemInfo.deviceType.ToString());
            header.Add("SystemInfo.graphicsDeviceName", SystemInfo.graphicsDeviceName);
            header.Add("SystemInfo.graphicsMemorySize", SystemInfo.graphicsMemorySize.ToString());
            header.Add("SystemInfo.maxTextureSize", SystemInfo.maxTextureSize.ToString());
            header.Add("SystemInfo.operatingSystem", SystemInfo.operatingSystem.ToString());
            header.Add("SystemInfo.operatingSystemFamily", SystemInfo.operatingSystemFamily.ToString());
            header.Add("SystemInfo.processorCount", SystemInfo.processorCount.ToString());
            header.Add("SystemInfo.processorFrequency", SystemInfo.processorFrequency.ToString());
            header.Add("SystemInfo.processorType", SystemInfo.processorType.ToString());
            header.Add("SystemInfo.systemMemorySize", SystemInfo.systemMemorySize.ToString());
            header.Add("Application.companyName", Application.companyName);
            header.Add("Application.identifier", Application.identifier);
            header.Add("Application.installMode", Application.installMode.ToString());
            header.Add("SceneManager.sceneCountInBuildSettings", UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings.ToString());
            header.Add("SceneManager.GetActiveScene().name", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            header.Add("Application.platform", Application.platform.ToString());
            header.Add("Application.productName", Application.productName);
            header.Add("Application.systemLanguage", Application.systemLanguage.ToString());
            header.Add("Application.unityVersion", Application.unityVersion);
            header.Add("Application.version", Application.version);
        }
    }

    string ExportLogsAsHtml(string screenShotBase64)
    {
        // Template slots: {0} takes the style rules, {1} the screenshot and header, and {2} the
        // log entries.
        string html = "<html>" +
                        "<head>" +
                            "<style>{0}</style>" +
                        "</head>" +
                        "<body>" +
                            "{1}" +
                            "{2}" +
                        "</body>" +
                      "</html>";
        string style = @".headerContainer    {width:80%; float:left; background-color:#ddeeff;}
                            .headerImage        {width:20%; max-width:512px; max-height:512px;}
                            .headerName         {width:40%; float:left; background-color:#ffeeff;}
                            .headerValue        {width:auto; float:left; background-color:#eeffdd;}
                            .logContainer       {width:100%; float:left; background-color:#ddeeff;}
                            .logType            {width:10%; float:left; background-color:#ffeedd;}
                            .logTime            {width:10%; float:left; background-color:#ffeedd;}
                            .logLog             {width:70%; float:left; background-color:#ffeedd;}
                            .logOccurence       {width:10%; float:left; background-color:#ffeedd;}";
        // The CSS is passed as an argument rather than written into the template, so its braces
        // are not read as format placeholders.
        return string.Format(html, style, GetHeaderAsHtml(screenShotBase64), GetLogsAsHtml());
    }

    IEnumerator RecordFrame()
    {
        // Waiting for the end of the frame lets rendering finish, so the capture holds the whole
        // frame.
        yield return new WaitForEndOfFrame();

        var screenShotTexture = ScreenCapture.CaptureScreenshotAsTexture();
        byte[] screenShotBytes = screenShotTexture.EncodeToPNG();     
   

        string screenShotBase64 = System.Convert.ToBase64String(screenShotBytes);
        // The texture is needed only for its PNG bytes and is destroyed once they are encoded.
        Destroy(screenShotTexture);

        var logFile = ExportLogsAsHtml(screenShotBase64);
        StartCoroutine(PostLogFile(logFile));
    }

     IEnumerator PostLogFile(string fileTxt)
    {

        WWWForm form = new WWWForm();
        form.AddField("log", fileTxt);

        // The using block disposes the request once the coroutine leaves it, whatever the result.
        using (UnityWebRequest www = UnityWebRequest.Post(ServerUrl + "save.php", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("Form upload complete!");
            }

            // The server address opens in the browser after the upload, whether or not the upload
            // failed.
            Application.OpenURL(ServerUrl);
        }
    }

    private string GetHeaderAsHtml(string screenShotBase64)
    {
        string div = "<div>{0}{1}</div>";
        // The screenshot is embedded inline as a data URI, so the page needs no separate image
        // file.
        string headerImage = string.Format(@"<div class=""headerImage""><img style=""max-width:512px; max-height:512px;"" src=""data: image / png; base64, {0}""/></div>", screenShotBase64);
        string headerItems = "";
        string style = @"<div class=""headerContainer""><div class=""headerName"">{0}</div><div class=""headerValue"">{1}</div></div>";
        // Every name and value is HTML-encoded, so markup in a device name or log text shows as text.
        foreach (KeyValuePair<string, string> item in header)
        {
            headerItems += string.Format(style, System.Net.WebUtility.HtmlEncode(item.Key), System.Net.WebUtility.HtmlEncode(item.Value));
        }
        div = string.Format(div, headerImage, headerItems);
        return div;
    }

    private string GetLogsAsHtml()
    {
        string div = "<div width=\"100%\" background-color:#ffeedd>{0}</div>";
        string logItems = "";
        string style = @"<div class=""logContainer"" title=""{0}""><div class=""logType"">{1}</div><div class=""logTime"">{2}</div><div class=""logLog"">{3}</div><div class=""logOccurence"">{4}</div></div>";
        foreach (var item in logs)
        {
            // The stack trace goes into the container's title attribute as a tooltip; encoding
            // also escapes quotes, so the text cannot end the attribute early.
            logItems += string.Format(style, System.Net.WebUtility.HtmlEncode(item.stackTrace), item.type, new DateTime(item.timeStamp).ToString("HH:mm:ss"), System.Net.WebUtility.HtmlEncode(item.log), item.occurence);
        }
        div = string.Format(div, logItems);
        return div;
    }
}

/// <summary>
/// Holds one captured message: its text, stack trace, type, count and local timestamp in ticks,
/// plus a hashCode cached from GetHashCode when it is created.
/// </summary>
public class QALog : IEquatable<int>
{
    public string log;
    public string stackTrace;
    public LogType type;
    public int occurence;
    public long timeStamp;
    public int hashCode;

    /// <summary>
    /// Compares the cached hashCode with the given int.
    /// </summary>
    public bool Equals(int other)
    {
        return hashCode.Equals(other);
    }

    public override int GetHashCode()
    {
        return (log + stackTrace + type.ToString()).GetHashCode();
    }
}
