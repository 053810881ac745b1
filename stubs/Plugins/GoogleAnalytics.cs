// Stand-in for the Google Analytics plug-in (Google.analytics, IGALogger): every event goes to the debug log.
using UnityEngine;

public interface IGALogger
{
    void log(string data);
    void logStartRequest(string url);
    void logSuccessfulRequest(string url);
    void logFailedRequest(string url, string error);
}

public static class Google
{
    public static readonly GoogleAnalytics analytics = new GoogleAnalytics();
}

public class GoogleAnalytics
{
    public void logPageView(string page) { Debug.Log("Analytics page: " + page); }
    public void logButtonEvent(string button) { Debug.Log("Analytics button: " + button); }
    public void logEventAction(string action, int value = 0) { Debug.Log("Analytics event: " + action + (value != 0 ? " " + value : "")); }
}
