/*
 * Logs named analytic events with string parameters to two separate destinations.
 */
using System.Collections.Generic;

namespace DRATEREX.IAP.Overlay
{
	public interface IAnalyticEventLogger
	{
		void LogEvent( string name, Dictionary<string, string> parameters );
		void LogEventLocalytics( string name, Dictionary<string, string> parameters );
	}
}
