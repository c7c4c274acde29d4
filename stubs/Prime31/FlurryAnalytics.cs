// Stand-in for the Prime31 Flurry analytics plug-in: there is no analytics service here, so an
// event is only written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public static class FlurryAnalytics
	{
		public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
		{
			Debug.Log("[analytics] " + eventName + (parameters == null ? "" : " " + string.Join(", ", parameters.Select(pair => pair.Key + "=" + pair.Value))));
		}
	}
}
