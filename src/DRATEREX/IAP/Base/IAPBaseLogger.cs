/*
 * Writes a message to DPLogger, prefixed with this class's name as a light-blue rich-text tag.
 */
using System;

namespace DRATEREX.IAP.Base
{
	public static class IAPBaseLogger
	{
		private static readonly String LogTag = "<color=lightblue>" + typeof(IAPBaseLogger).Name + "</color>";

		public static void Log(string logMessage)
		{
			DPLogger.Log(LogTag + " : " + logMessage);
		}
	}
}
