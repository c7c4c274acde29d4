namespace DRATEREX.IAP.Promises
{
	/// <summary>
	/// Represents the state of a promise
	/// </summary>
	public enum PromiseState
	{
		/// <summary>
		/// The promise has been neither fulfilled or rejected
		/// </summary>
		Pending,
		
		/// <summary>
		/// The promise has been rejected
		/// </summary>
		Rejected,
		
		/// <summary>
		/// The promise is resolved
		/// </summary>
		Resolved
	}
}
