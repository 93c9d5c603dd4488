using Facebook.Unity;

/// <summary>
/// Reports game events through Facebook's app events.
/// </summary>
public class AnalyticsService
{
    public static void Report(string eventName)
    {
        FB.LogAppEvent(eventName);
    }

    public static void Report(string eventName, int value)
    {
        FB.LogAppEvent(eventName, value);
    }
}
