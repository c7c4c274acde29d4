/*
 * The framework's log. DPLogger sits in the DRATEREX namespace so that every DRATEREX module
 * reaches it without a using; DRATEREX.Base.Log is the namespace modules import for it.
 */
namespace DRATEREX.Base.Log
{
}

namespace DRATEREX
{
	public static class DPLogger
	{
		public static void Log(string message)
		{
			UnityEngine.Debug.Log(message);
		}
	}
}
