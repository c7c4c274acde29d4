/*
 * Exception with a fixed Message saying backend data was not received, so the operation is
 * forbidden.
 */
using System;

namespace DRATEREX.IAP.Overlay.UI.Exception
{
	public class BackendDataNotReceivedException : System.Exception
	{
		public BackendDataNotReceivedException()
		{
		}

		public override string Message
		{
			get { return "The backend data was not received. Operation forbidden."; }
		}
	}
}
