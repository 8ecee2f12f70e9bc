// Stand-in for Firebase Analytics (a service): each call prints one line with what it was given.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => Console.WriteLine("[analytics] " + name);
        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            Console.WriteLine("[analytics] " + name + " " + parameterName + "=" + parameterValue);
        public static void SetCurrentScreen(string screenName, string screenClass) =>
            Console.WriteLine("[analytics] screen " + screenName + (screenClass == null ? "" : " class=" + screenClass));
    }
}
