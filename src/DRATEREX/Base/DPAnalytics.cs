/*
 * The framework's analytics: sends named events with their parameters to Flurry or Localytics. Here
 * both services are the log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRATEREX.Base
{
    public static class DPAnalytics
    {
        public static void LogEventFlurry(string eventName, Dictionary<string, string> parameters)
        {
            Send("Flurry", eventName, parameters);
        }

        public static void LogEventLocalytics(string eventName, Dictionary<string, string> parameters)
        {
            Send("Localytics", eventName, parameters);
        }

        private static void Send(string service, string eventName, Dictionary<string, string> parameters)
        {
            Debug.Log(service + " event " + eventName + " " +
                      string.Join(", ", parameters.Select(parameter => parameter.Key + "=" + parameter.Value)));
        }
    }
}
