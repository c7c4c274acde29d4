/*
 * Promise of an operation that finishes without a value. It settles like Promise<object> resolved
 * with null, and adds the value-less Then, Catch, All and Race its callers chain on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATEREX.IAP.Promises
{
	public interface IPromise
	{
		IPromise Then(Action onResolved);
		IPromise Then(Action onResolved, Action<Exception> onRejected);
		IPromise Catch(Action<Exception> onRejected);
	}

	public class Promise : Promise<object>, IPromise, IPendingPromise
	{
		public void Resolve()
		{
			Resolve(null);
		}

		public IPromise Then(Action onResolved)
		{
			return Then(onResolved, null);
		}

		public IPromise Then(Action onResolved, Action<Exception> onRejected)
		{
			var result = new Promise();
			Subscribe(result,
				_ =>
				{
					onResolved?.Invoke();
					result.Resolve();
				},
				ex =>
				{
					onRejected?.Invoke(ex);
					result.Reject(ex);
				});
			return result;
		}

		IPromise IPromise.Catch(Action<Exception> onRejected)
		{
			var result = new Promise();
			Subscribe(result, _ => result.Resolve(), ex =>
			{
				onRejected(ex);
				result.Resolve();
			});
			return result;
		}

		public static IPromise All(IEnumerable<IPromise> promises)
		{
			var promisesArray = promises.ToArray();
			var result = new Promise();
			var remaining = promisesArray.Length;
			if (remaining == 0)
				result.Resolve();

			promisesArray.Each(promise => promise.Then(() =>
			{
				if (--remaining == 0 && result.CurState == PromiseState.Pending)
					result.Resolve();
			}, ex =>
			{
				if (result.CurState == PromiseState.Pending)
					result.Reject(ex);
			}));
			return result;
		}

		public static IPromise Race(IEnumerable<IPromise> promises)
		{
			var result = new Promise();
			promises.Each(promise => promise.Then(() =>
			{
				if (result.CurState == PromiseState.Pending)
					result.Resolve();
			}, ex =>
			{
				if (result.CurState == PromiseState.Pending)
					result.Reject(ex);
			}));
			return result;
		}

		/// <summary>
		/// A rejection that reaches Done has no handler left, so it is only logged.
		/// </summary>
		internal static void PropagateUnhandledException(Exception ex)
		{
			UnityEngine.Debug.LogError("Unhandled promise rejection: " + ex);
		}
	}
}
