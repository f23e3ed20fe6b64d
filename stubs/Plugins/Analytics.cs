// Stand-in for Unity Analytics (namespace UnityEngine.Analytics): events are written to the
// log and kept in Analytics.sent instead of being sent to a server.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static readonly List<string> sent = new List<string>();

		public static AnalyticsResult CustomEvent(string customEventName)
		{
			Debug.Log("Analytics event: " + customEventName);
			sent.Add(customEventName);
			return AnalyticsResult.Ok;
		}
	}
}
