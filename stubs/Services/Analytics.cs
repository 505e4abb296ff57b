// Stand-in for the analytics service: records the events in memory; nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static readonly List<string> events = new List<string>();
		public static void CustomEvent(string customEventName) => events.Add(customEventName);
	}
}
