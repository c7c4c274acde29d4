using System;

namespace DRATEREX.IAP.Promises
{
	/// <summary>
	/// Something that can be rejected with an exception.
	/// </summary>
	public interface IRejectable
	{
		/// <summary>
		/// Rejects the associated promise with the given exception.
		/// </summary>
		/// <param name="ex">The reason the promise was rejected.</param>
		void Reject(Exception ex);
	}
}
