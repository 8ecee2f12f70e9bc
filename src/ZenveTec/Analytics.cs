using Firebase.Analytics;

namespace ZenveTec
{
    public class Analytics
    {
        /// <summary>
        /// Reports one impression of a promoted game, e.g. "promotion_banner_click" for bundleID.
        /// </summary>
        public static void Log(string bundleID, AnalyticsType type, AnalyticsImpression impression)
        {
            FirebaseAnalytics.LogEvent("promotion_" + type + "_" + impression, "bundle_id", bundleID);
        }
    }
}
