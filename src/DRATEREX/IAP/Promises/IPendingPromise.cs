/*
 * Producer side of a promise: whoever holds it settles the operation, either through Resolve or
 * through Reject inherited from IRejectable.
 */
namespace DRATEREX.IAP.Promises
{
	/// <summary>
	/// A pending promise is an unfulfilled promise.  It can either be
	/// resolved or rejected.
	/// </summary>
	/// <typeparam name="PromisedT">The type of the promised value.
	/// </typeparam>
	public interface IPendingPromise<PromisedT> : IRejectable
	{
		/// <summary>
		/// Resolves the associated promise with the value passed.
		/// </summary>
		/// <param name="value">The value to resolve the promise with.
		/// </param>
		void Resolve(PromisedT value);
	}

	/// <summary>
	/// Non-generic variant for operations that finish without a value, so Resolve takes no
	/// argument.
	/// </summary>
	public interface IPendingPromise : IRejectable
	{
		/// <summary>
		/// Resolves the associated promise.
		/// </summary>
		void Resolve();
	}
}
