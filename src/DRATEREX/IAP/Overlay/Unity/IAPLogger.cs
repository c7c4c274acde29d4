/*
 * Routes IAP overlay log messages to DPLogger, prefixing each one with the class name wrapped in a
 * light-blue rich-text color tag. It always reports itself as enabled, and Toggle only logs a
 * notice without changing anything.
 */
using DRATEREX.Base.Log;
using JetBrains.Annotations;

namespace DRATEREX.IAP.Overlay.Unity
{
    [UsedImplicitly]
    public class IAPLogger : ILogger
    {
        static readonly string LogTag = $"<color=lightblue>{nameof(IAPLogger)}</color>";


        #region ILogger

        public bool Enabled => true;


        public void Toggle(bool enabled)
            => Log(nameof(IAPLogger) + " is always enabled and depends on if test mode is activated or not in DPBase.");
        public void Log(string logMessage) => DPLogger.Log(LogTag + " : " + logMessage);

        #endregion
    }
}
