/*
 * Time-based promises driven by manual ticking: nothing advances on its own, so a host must call
 * Update with each frame's delta. For example, WaitFor(2f) elapses only once Update calls add up
 * to 2 seconds, such as four calls of Update(0.5f). WaitUntil and WaitWhile predicates receive
 * TimeData on every tick.
 */
using System;

namespace DRATEREX.IAP.Promises
{
	/// <summary>
	/// WaitWhile resolves when its predicate turns false, so WaitWhile(p) behaves like WaitUntil
	/// with p negated.
	/// </summary>
	public interface IPromiseTimer
	{
        /// <summary>
        /// Returns a promise that resolves after the given number of seconds have elapsed.
        /// </summary>
        /// <param name="seconds">The second count to pass before the promise resolves</param>
        /// <returns>A promise that resolves after the given number of seconds.</returns>
		IPromise WaitFor(float seconds);

        /// <summary>
        /// Returns a promise that resolves when the given predicate function returns true.
        /// The predicate function is executed every frame.
        /// </summary>
        /// <param name="predicate">The function to run every frame to decide whether or not to resolve this promise.</param>
        /// <returns>A promise that resolves when the given predicate function returns true.</returns>
        IPromise WaitUntil(Func<TimeData, bool> predicate);

        /// <summary>
        /// Returns a promise that resolves when the given predicate function returns false.
        /// The predicate function is executed every frame.
        /// </summary>
        /// <param name="predicate">The function to run every frame to decide whether or not to resolve this promise.</param>
        /// <returns>A promise that resolves when the given predicate function returns false.</returns>
        IPromise WaitWhile(Func<TimeData, bool> predicate);

        /// <summary>
        /// Updates the timer.  This function must be called for any WaitFor statements to elapse
        /// </summary>
        /// <param name="deltaTime">the amount of time to elapse in seconds</param>
        void Update(float deltaTime);
	}
}
