// Stand-in for the analytics service, which can't be had here: each event is written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OBTAVEL
{
    public static class AnalyticsManager
    {
        public static void Log(string event_name, string key, string value)
        {
            Debug.Log("Analytics: " + event_name + " " + key + "=" + value);
        }

        public static void Log(string event_name, Dictionary<string, object> parameters)
        {
            Debug.Log("Analytics: " + event_name + " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value)));
        }

        public static void LogEvent(AnalyticsEvents analytics_event, string label)
        {
            Debug.Log("Analytics: " + analytics_event + " " + label);
        }
    }
}
