/*
 * Forwards analytics events to one of two DPAnalytics methods, one per logging method, and echoes
 * each event through Logger. The echo lists each parameter on its own line and is built only while
 * Logger is enabled.
 */
using System.Collections.Generic;
using System.Text;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class AnalyticEventLogger : IAnalyticEventLogger
    {
        public AnalyticEventLogger()
        {
        }

        public void LogEvent(string name, Dictionary<string, string> parameters)
        {
            DRATEREX.Base.DPAnalytics.LogEventFlurry(name, parameters);
            DebugLog(name, parameters);
        }

        public void LogEventLocalytics(string name, Dictionary<string, string> parameters)
        {
            DRATEREX.Base.DPAnalytics.LogEventLocalytics(name, parameters);
            DebugLog(name, parameters);
        }

        private void DebugLog(string name, Dictionary<string, string> parameters)
        {
            // Skips building the string when logging is off; a null parameters dictionary would
            // throw in the loop.
            if (Logger.Enabled)
            {
                var sb = new StringBuilder();
                sb.Append("Analytic logged event named " + name + " with following parameters :");
                foreach (var parameterPair in parameters)
                {
                    sb.Append("\n" + parameterPair.Key + " : " + parameterPair.Value);
                }
                Logger.Log(sb.ToString());
            }
        }
    }
}
