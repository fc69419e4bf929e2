// Stand-in for the Flurry Analytics plug-in for Unity: one instance that drops every event and error.
using System.Collections.Generic;

public class FlurryAnalytics
{
    static FlurryAnalytics instance;

    public static FlurryAnalytics Instance()
    {
        if (instance == null) instance = new FlurryAnalytics();
        return instance;
    }

    public void SetUserId(string userId) { }
    public void LogEvent(string eventName) { }
    public void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) { }
    public void LogError(string errorId, string message) { }
}
