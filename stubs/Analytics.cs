// Stand-in for Unity's cloud analytics (not the service): a custom event is printed with its values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Cloud.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class UnityAnalytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Engine.Print("analytics " + customEventName + " " + string.Join(", ", eventData.Select(e => e.Key + "=" + e.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
