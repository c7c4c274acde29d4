/*
 * Pairs a rejection callback with the rejectable it notifies.
 */
using System;

namespace DRATEREX.IAP.Promises
{
	public struct RejectHandler
	{
		public Action<Exception> callback;
		public IRejectable rejectable;
	}
}
