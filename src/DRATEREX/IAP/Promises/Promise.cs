/*
 * Typed promise: settled once through Resolve or Reject, after which every handler attached
 * before or later runs with the value or the exception. Handlers run synchronously when the promise
 * settles; an exception thrown by a handler rejects the promise that Then or Catch returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATEREX.IAP.Promises
{
	public class Promise<PromisedT> : IPromise<PromisedT>, IPendingPromise<PromisedT>, IPromiseInfo
	{
		/// <summary>
		/// The field is static in a generic class, so each closed type such as Promise&lt;int&gt;
		/// keeps its own counter, and the first promise of each type gets Id 1.
		/// </summary>
		private static int nextPromiseId;

		/// <summary>
		/// Handlers wait in these lists only while Pending; both lists are emptied once the promise
		/// settles, and Subscribe runs later handlers at once instead of adding them.
		/// </summary>
		private readonly List<Action<PromisedT>> resolveHandlers = new List<Action<PromisedT>>();
		private readonly List<RejectHandler> rejectHandlers = new List<RejectHandler>();
		private PromisedT resolveValue;
		private Exception rejectionException;

		public Promise()
		{
			Id = ++nextPromiseId;
		}

		public int Id { get; private set; }
		public string Name { get; private set; }
		public PromiseState CurState { get; private set; }

		public static IPromise<PromisedT> Resolved(PromisedT value)
		{
			var promise = new Promise<PromisedT>();
			promise.Resolve(value);
			return promise;
		}

		/// <summary>
		/// The state is set before the handlers run, so a handler that subscribes during resolution
		/// runs immediately in Subscribe rather than being added to the list that is being
		/// iterated.
		/// </summary>
		public void Resolve(PromisedT value)
		{
			// A second settle throws, which is why All and Race check CurState before they settle
			// their result.
			if (CurState != PromiseState.Pending)
				throw new InvalidOperationException("Attempt to resolve a promise that is already " + CurState);

			resolveValue = value;
			CurState = PromiseState.Resolved;
			resolveHandlers.Each(handler => handler(value));
			ClearHandlers();
		}

		public void Reject(Exception ex)
		{
			if (CurState != PromiseState.Pending)
				throw new InvalidOperationException("Attempt to reject a promise that is already " + CurState);

			rejectionException = ex;
			CurState = PromiseState.Rejected;
			rejectHandlers.Each(handler => handler.callback(ex));
			ClearHandlers();
		}

		private void ClearHandlers()
		{
			resolveHandlers.Clear();
			rejectHandlers.Clear();
		}

		/// <summary>
		/// Runs onResolved or onRejected once this promise settles; whatever either throws rejects
		/// the child promise.
		/// </summary>
		protected void Subscribe(IRejectable child, Action<PromisedT> onResolved, Action<Exception> onRejected)
		{
			// Guard sends an exception from a handler to the child, so it does not escape into
			// this promise's Resolve or Reject, and the remaining handlers still run.
			Action<PromisedT> resolveHandler = value => Guard(child, () => onResolved(value));
			Action<Exception> rejectHandler = ex => Guard(child, () => onRejected(ex));

			// On a promise that is already settled, the handler runs synchronously inside
			// Subscribe with the stored value or exception.
			if (CurState == PromiseState.Resolved)
				resolveHandler(resolveValue);
			else if (CurState == PromiseState.Rejected)
				rejectHandler(rejectionException);
			else
			{
				resolveHandlers.Add(resolveHandler);
				rejectHandlers.Add(new RejectHandler { callback = rejectHandler, rejectable = child });
			}
		}

		private static void Guard(IRejectable child, Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				child.Reject(ex);
			}
		}

		public IPromise<PromisedT> WithName(string name)
		{
			Name = name;
			return this;
		}

		public void Done(Action<PromisedT> onResolved, Action<Exception> onRejected)
		{
			// Done closes a chain: a rejection that nothing handled, or one thrown by the
			// handlers, reaches PropagateUnhandledException and is logged instead of being
			// dropped.
			Then(onResolved, onRejected).Catch(Promise.PropagateUnhandledException);
		}

		public void Done(Action<PromisedT> onResolved)
		{
			Then(onResolved).Catch(Promise.PropagateUnhandledException);
		}

		public void Done()
		{
			Catch(Promise.PropagateUnhandledException);
		}

		/// <summary>
		/// A rejection becomes a resolution with default(PromisedT), for example null for a
		/// reference type or 0 for int, while a resolved value passes through unchanged; if
		/// onRejected throws, Guard rejects the result.
		/// </summary>
		public IPromise<PromisedT> Catch(Action<Exception> onRejected)
		{
			var result = new Promise<PromisedT>();
			Subscribe(result, result.Resolve, ex =>
			{
				onRejected(ex);
				result.Resolve(default(PromisedT));
			});
			return result;
		}

		public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, IPromise<ConvertedT>> onResolved)
		{
			return Then(onResolved, null);
		}

		public IPromise Then(Func<PromisedT, IPromise> onResolved)
		{
			return Then(onResolved, null);
		}

		public IPromise<PromisedT> Then(Action<PromisedT> onResolved)
		{
			return Then(onResolved, null);
		}

		public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, IPromise<ConvertedT>> onResolved, Action<Exception> onRejected)
		{
			var result = new Promise<ConvertedT>();
			// The result settles only when the promise returned by onResolved settles; if
			// onResolved throws or returns null, Guard rejects the result with that exception.
			Subscribe(result,
				value => onResolved(value).Then(result.Resolve, result.Reject),
				ex =>
				{
					// Unlike in Catch, the rejection is forwarded to the result whether or not
					// onRejected handled it.
					onRejected?.Invoke(ex);
					result.Reject(ex);
				});
			return result;
		}

		public IPromise Then(Func<PromisedT, IPromise> onResolved, Action<Exception> onRejected)
		{
			var result = new Promise();
			Subscribe(result,
				value => onResolved(value).Then(result.Resolve, result.Reject),
				ex =>
				{
					onRejected?.Invoke(ex);
					result.Reject(ex);
				});
			return result;
		}

		public IPromise<PromisedT> Then(Action<PromisedT> onResolved, Action<Exception> onRejected)
		{
			var result = new Promise<PromisedT>();
			Subscribe(result,
				value =>
				{
					// onResolved may be null; the result resolves with the same value either way.
					onResolved?.Invoke(value);
					result.Resolve(value);
				},
				ex =>
				{
					onRejected?.Invoke(ex);
					result.Reject(ex);
				});
			return result;
		}

		public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> transform)
		{
			// The converted value is wrapped in a promise that is already resolved so the
			// promise-returning overload can be reused; an exception from transform rejects the
			// result.
			return Then(value => Promise<ConvertedT>.Resolved(transform(value)));
		}

		[Obsolete("Use Then instead")]
		public IPromise<ConvertedT> Transform<ConvertedT>(Func<PromisedT, ConvertedT> transform)
		{
			return Then(transform);
		}

		public IPromise<IEnumerable<ConvertedT>> ThenAll<ConvertedT>(Func<PromisedT, IEnumerable<IPromise<ConvertedT>>> chain)
		{
			return Then(value => Promise<ConvertedT>.All(chain(value)));
		}

		public IPromise ThenAll(Func<PromisedT, IEnumerable<IPromise>> chain)
		{
			return Then(value => Promise.All(chain(value)));
		}

		public IPromise<ConvertedT> ThenRace<ConvertedT>(Func<PromisedT, IEnumerable<IPromise<ConvertedT>>> chain)
		{
			return Then(value => Promise<ConvertedT>.Race(chain(value)));
		}

		public IPromise ThenRace(Func<PromisedT, IEnumerable<IPromise>> chain)
		{
			return Then(value => Promise.Race(chain(value)));
		}

		/// <summary>
		/// Resolves with every value, in the order of the given promises, once all are resolved;
		/// the first rejection rejects it.
		/// </summary>
		public static IPromise<IEnumerable<PromisedT>> All(IEnumerable<IPromise<PromisedT>> promises)
		{
			// The input is enumerated once, so the count and the indices used below stay fixed.
			var promisesArray = promises.ToArray();
			var result = new Promise<IEnumerable<PromisedT>>();
			var values = new PromisedT[promisesArray.Length];
			var remaining = promisesArray.Length;
			// With no promises the result resolves at once with an empty array.
			if (remaining == 0)
				result.Resolve(values);

			// Each value is written at its own index, so the order follows the input, not
			// completion: if B resolves before A, values is still [a, b]; remaining counts down
			// from Length, and the last resolution settles the result.
			promisesArray.Each((promise, index) => promise.Then(value =>
			{
				values[index] = value;
				if (--remaining == 0 && result.CurState == PromiseState.Pending)
					result.Resolve(values);
			}, ex =>
			{
				// Only the first rejection counts; later rejections and resolutions find the
				// result already settled and are ignored.
				if (result.CurState == PromiseState.Pending)
					result.Reject(ex);
			}));
			return result;
		}

		/// <summary>
		/// Settles like the first of the given promises to settle.
		/// </summary>
		public static IPromise<PromisedT> Race(IEnumerable<IPromise<PromisedT>> promises)
		{
			var result = new Promise<PromisedT>();
			// With an empty sequence nothing subscribes, so the result stays Pending.
			promises.Each(promise => promise.Then(value =>
			{
				if (result.CurState == PromiseState.Pending)
					result.Resolve(value);
			}, ex =>
			{
				if (result.CurState == PromiseState.Pending)
					result.Reject(ex);
			}));
			return result;
		}
	}
}
