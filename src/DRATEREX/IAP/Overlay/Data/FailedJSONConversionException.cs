/*
 * Exception whose message adds the given detail text after a fixed JSON-conversion heading.
 */
using System;

namespace DRATEREX.IAP.Overlay.Data
{
	public class FailedJSONConversionException : Exception
	{
		private readonly string _subMessage;

		public FailedJSONConversionException(string subMessage)
		{
			_subMessage = subMessage;
		}

		public override string Message => "Converting to or from JSON failed : \n" + _subMessage;
	}
}
