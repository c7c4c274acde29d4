namespace DRATEREX.IAP.Promises
{
	/// <summary>
	/// Information describing a given promise, for debugging purposes.
	/// </summary>
	public interface IPromiseInfo
	{
		/// <summary>
		/// The promise ID for this promise.
		/// </summary>
		int Id { get; }

		/// <summary>
		/// A name, if any, given to this promise for debugging.
		/// </summary>
		string Name { get; }
	}
}
