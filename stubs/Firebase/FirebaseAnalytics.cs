// Stand-in for Firebase Analytics, a cloud service that is not rebuilt: keeps each event's name and logs it.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static List<string> events = new List<string>();
        public static void LogEvent(string name)
        {
            events.Add(name);
            UnityEngine.Debug.Log("analytics event: " + name);
        }
    }
}
