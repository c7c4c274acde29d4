/*
 * Writes messages with a fixed prefix to the console, only while enabled. Logging starts disabled
 * because the property defaults to false.
 */
using System;

namespace DRATEREX.IAP.Overlay
{
    public class InternalLogger : ILogger
    {
        public InternalLogger()
        {
        }

        public bool Enabled { get; private set; }

        public void Toggle(bool enabled)
        {
            Enabled = enabled;
        }

        public void Log(string logMessage)
        {
            if (Enabled)
                Console.WriteLine("DPIAP --> " + logMessage);
        }
    }
}
