using UnityEngine;
using Firebase.Analytics;

public class JalmevanAPI
{
   public static ZenveTec.AdManager Ads
   {
        get { return ZenveTec.AdManager.Instance; }
   }
    /// <summary>
    /// Returns the MoreGamesManager singleton as it stands, without creating one.
    /// </summary>
    public static ZenveTec.MoreGamesManager MoreGames
    {
        get { return ZenveTec.MoreGamesManager.Instance; }
    }

    /// <summary>
    /// Use this function to log event to Firebase.
    /// </summary>
    /// <param name="name">Event name.</param>
    public static void LogEvent(string name)
    {
        FirebaseAnalytics.LogEvent(name);
    }

    public static void LogEvent(string name, string parameterName,string parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    /// <summary>
    /// Log screen name.
    /// </summary>
    /// <param name="name">Screen name.</param>
    public static void LogScreen(string name)
    {
        // A null second argument leaves the screen class at the Firebase default.
        FirebaseAnalytics.SetCurrentScreen(name,null);
    }

    public static void ShowMoreGames()
    {
        MoreGames.Show();
    }
}
