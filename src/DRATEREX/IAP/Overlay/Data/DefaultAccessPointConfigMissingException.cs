/*
 * Thrown with a fixed message saying every backend item needs the Start access point.
 */
using System;

namespace DRATEREX.IAP.Overlay.Data
{
	public class DefaultAccessPointConfigMissingException : Exception
	{
		public DefaultAccessPointConfigMissingException()
		{
		}

		public override string Message =>
			"Each Backend Item Data needs at least the default access point : Start";
	}
}
