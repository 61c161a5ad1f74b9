// Stands in for the Tencent Bugly crash-reporting plugin: it reports nothing, only logs the calls.
using UnityEngine;

public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable)
    {
        Debug.Log("Bugly: debug mode " + enable);
    }

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
        Debug.Log("Bugly: channel " + channel + ", version " + version + ", user " + user + ", delay " + delay);
    }

    public static void ConfigAutoQuitApplication(bool autoQuit)
    {
        Debug.Log("Bugly: auto quit " + autoQuit);
    }

    public static void InitWithAppId(string appId)
    {
        Debug.Log("Bugly: init " + appId);
    }

    /// <summary>
    /// Only logs here: no handler is installed, whereas Bugly's real call catches unhandled
    /// exceptions to report them.
    /// </summary>
    public static void EnableExceptionHandler()
    {
        Debug.Log("Bugly: exception handler on");
    }
}
