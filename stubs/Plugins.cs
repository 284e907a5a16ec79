// Stand-ins for the notification (OneSignal), banner ad (Adad), analytics (Google Analytics) and
// app store (Bazaar) plug-ins: each prints what it was asked.
using UnityEngine;

public static class OneSignal
{
    public static void Init(string appId, string googleProjectNumber)
    {
        Engine.Print("OneSignal: init " + appId);
    }

    public static void EnableInAppAlertNotification(bool enable)
    {
    }

    public static void SendTag(string key, string value)
    {
        Engine.Print("OneSignal: tag " + key + "=" + value);
    }
}

public static class AdadPlugin
{
    public static void CreateBannerView()
    {
    }

    public static void ShowHideBanner(bool show)
    {
        Engine.Print(show ? "Banner shown" : "Banner hidden");
    }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Engine.Print("Analytics: " + eventCategory + " " + eventAction + " " + eventLabel + " " + value);
    }
}

public static class BazaarUtility
{
    public static void RateAppInBazaar(string packageName)
    {
        Engine.Print("Bazaar: rate " + packageName);
    }
}
