// Stand-in for the ThinkingAnalytics SDK (namespace ThinkingAnalytics): Track records each event with a copy of its
// properties in Tracked (for tests to read) and prints it (Engine.Record); nothing is sent anywhere.
using System.Collections.Generic;
using System.Linq;

namespace ThinkingAnalytics
{
    public enum AUTO_TRACK_EVENTS { ALL }

    public static class ThinkingAnalyticsAPI
    {
        public static readonly List<(string EventName, Dictionary<string, object> Properties)> Tracked =
            new List<(string, Dictionary<string, object>)>();

        public static void Track(string eventName, Dictionary<string, object> properties)
        {
            var copy = new Dictionary<string, object>(properties);
            Tracked.Add((eventName, copy));
            UnityEngine.Engine.Record("TA Track " + eventName + " {" + string.Join(", ", copy.Select(p => p.Key + ": " + p.Value)) + "}");
        }

        public static void EnableAutoTrack(AUTO_TRACK_EVENTS events) { }
    }
}
