using System;
using System.Collections.Generic;

namespace DRATEREX.IAP.Promises
{
	/// <summary>
	/// A promise represents the eventual result of an asynchronous operation.
	/// The primary way of interacting with a promise is through its then
	/// method, which registers callbacks to receive either a
	/// promise's eventual value or the reason why the promise cannot be
	/// fulfilled.
	/// </summary>
	/// <typeparam name="TPromised">The type of the promised value.</typeparam>
	public interface IPromise<TPromised>
	{
		/// <summary>
		/// Sets a descriptive name for any tasks that this promise may create.
		/// This is useful for debugging and for looking at logged exceptions.
		/// </summary>
		/// <returns>A reference to the same promise.</returns>
		/// <param name="name">The name for any tasks or exceptions that this
		/// promise might create.</param>
		IPromise<TPromised> WithName(string name);

		/// <summary>
		/// Sets the action to take when this promise is resolved.
		/// </summary>
		/// <param name="onResolved">An action to take when this promise is resolved.</param>
		void Done(Action<TPromised> onResolved);

		/// <summary>
		/// Sets the actions to take when this promise is either resolved or rejected.
		/// </summary>
		/// <param name="onResolved">An action to take when this promise is resolved.</param>
		/// <param name="onRejected">An action to take when this promise is rejected.</param>
		void Done(Action<TPromised> onResolved, Action<Exception> onRejected);

		/// <summary>
		/// Indicates that the other promises are done.  Any of them can be resolved
		/// or rejected.  It's assumed that there will be no additional actions on
		/// this promise.
		/// </summary>
		void Done();

		/// <summary>
		/// Sets the action to take if the operation for this promise fails, or if
		/// there is an exception in any of the completion actions (resolve/progress).
		/// </summary>
		/// <param name="onRejected">An action to take when this promise is rejected.</param>
		/// <returns>A promise that resolves with the same value as this promise.</returns>
		IPromise<TPromised> Catch(Action<Exception> onRejected);

		/// <summary>
		/// Chain in another IPromise to execute when this one is resolved
		/// </summary>
		/// <param name="onResolved">An operation to start after this promise is resolved</param>
		/// <returns>A promise that returns the same value as the promise returned from onResolved</returns>
        IPromise<ConvertedT> Then<ConvertedT>(Func<TPromised, IPromise<ConvertedT>> onResolved);

		/// <summary>
		/// Chain in a non-generic IPromise to execute when this one is resolved
		/// </summary>
		/// <param name="onResolved">An operation to start after this promise is resolved</param>
		/// <returns>A non-generic promise that returns the same value as the promise returned from onResolved</returns>
		IPromise Then(Func<TPromised, IPromise> onResolved);

		/// <summary>
		/// Chain in a regular function to execute it when this promise is resolved
		/// </summary>
		/// <param name="onResolved">A function to execute after this promise is resolved</param>
		/// <returns>A promise that returns the same value that onResolved does</returns>
		IPromise<TPromised> Then(Action<TPromised> onResolved);

		/// <summary>
		/// Chain in another IPromise to execute when this one is resolved
		/// </summary>
		/// <param name="onResolved">An operation to start after this promise is resolved</param>
		/// <param name="onRejected">A function to execute if this promise hits an exception</param>
		/// <returns>A promise that returns the same value as the promise returned from onResolved</returns>
        IPromise<ConvertedT> Then<ConvertedT>(Func<TPromised, IPromise<ConvertedT>> onResolved, Action<Exception> onRejected);

		/// <summary>
		/// Chain in another a non-generic IPromise to execute when this one is resolved
		/// </summary>
		/// <param name="onResolved">An operation to start after this promise is resolved</param>
		/// <param name="onRejected">A function to execute if this promise hits an exception</param>
		/// <returns>A non-generic promise that returns the same value as the promise returned from onResolved</returns>
		IPromise Then(Func<TPromised, IPromise> onResolved, Action<Exception> onRejected);

        /// <summary>
        /// Chain in a regular void function to execute it when this promise is resolved
        /// </summary>
        /// <param name="onResolved">A function to execute after this promise is resolved</param>
        /// <param name="onRejected">A function to execute if this promise hits an exception</param>
        /// <returns>A promise that returns the same value that onResolved does</returns>
		IPromise<TPromised> Then(Action<TPromised> onResolved, Action<Exception> onRejected);

		/// <summary>
		/// Chain in a value transform to happen after this promise is resolved
		/// </summary>
		/// <param name="transform">A function to transform the resolved value to a new one</param>
		/// <returns>A promise that will resolve with the result of the transform</returns>
        IPromise<ConvertedT> Then<ConvertedT>(Func<TPromised, ConvertedT> transform);

        /// <summary>
        /// Chain in a value transform to happen after this promise is resolved
        /// </summary>
        /// <param name="transform">A function to transform the resolved value to a new one</param>
        /// <returns>A promise that will resolve with the result of the transform</returns>
		[Obsolete("Use Then instead")]
        IPromise<ConvertedT> Transform<ConvertedT>(Func<TPromised, ConvertedT> transform);

		/// <summary>
		/// Chain in a number of promises that will run in parallel once this one resolves
		/// </summary>
        IPromise<IEnumerable<ConvertedT>> ThenAll<ConvertedT>(Func<TPromised, IEnumerable<IPromise<ConvertedT>>> chain);

		/// <summary>
		/// Chain in a number of non-generic promises to execute in parallel
		/// </summary>
		IPromise ThenAll(Func<TPromised, IEnumerable<IPromise>> chain);

		/// <summary>
		/// Chain in a number of pomises that will return the value of the first promise that wins
		/// </summary>
        IPromise<ConvertedT> ThenRace<ConvertedT>(Func<TPromised, IEnumerable<IPromise<ConvertedT>>> chain);

		/// <summary>
		/// Chain in a number of non-generic promises to all race
		/// </summary>
		/// <param name="chain">A function that returns an array of non-generic promises to all race</param>
		IPromise ThenRace(Func<TPromised, IEnumerable<IPromise>> chain);
	}
}
