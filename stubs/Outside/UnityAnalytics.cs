// Stand-in for the Unity Analytics plug-in (UnityEngine.Cloud.Analytics): it sends nothing and keeps the events it is given.
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized }

    public static class UnityAnalytics
    {
        public static string ProjectId { get; private set; }
        public static readonly List<(string name, Dictionary<string, object> data)> Events = new List<(string, Dictionary<string, object>)>();
        public static AnalyticsResult StartSDK(string projectId) { ProjectId = projectId; return AnalyticsResult.Ok; }
        internal static void Reset() { ProjectId = null; Events.Clear(); }
        public static AnalyticsResult CustomEvent(string name, IDictionary<string, object> data)
        {
            if (ProjectId == null) return AnalyticsResult.NotInitialized;
            Events.Add((name, new Dictionary<string, object>(data)));
            return AnalyticsResult.Ok;
        }
    }
}
