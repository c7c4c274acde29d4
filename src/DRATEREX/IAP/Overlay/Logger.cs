/*
 * The overlay's log: hands messages on to the logger IAP was initialized with.
 */
namespace DRATEREX.IAP.Overlay
{
    public static class Logger
    {
        public static bool Enabled => DRATEREX.IAP.IAP.Logger.Enabled;

        public static void Log(string logMessage)
        {
            DRATEREX.IAP.IAP.Logger.Log(logMessage);
        }
    }
}
