/*
 * The parental gate: a sum a small child can't read shows, and only the right answer unlocks.
 * The gate's buttons answer through Answer; closing it refuses.
 */
using System;
using UnityEngine;

namespace DPParentsLock
{
	public static class DPParentsLockManager
	{
		private static Action<bool> onResult;
		private static int expectedAnswer;

		public static bool IsActiveAndVisible { get; private set; }

		public static string Question { get; private set; }

		public static void Show(Action<bool> onUnlockResult, bool showCloseButton, bool fullScreen)
		{
			int first = UnityEngine.Random.Range(11, 20);
			int second = UnityEngine.Random.Range(2, 10);
			expectedAnswer = first * second;
			Question = first + " x " + second + " = ?";
			onResult = onUnlockResult;
			IsActiveAndVisible = true;
			Debug.Log("[parents lock] " + Question);
		}

		public static void Answer(int answer)
		{
			Close(IsActiveAndVisible && answer == expectedAnswer);
		}

		public static void Close(bool unlocked = false)
		{
			Action<bool> callback = onResult;
			onResult = null;
			IsActiveAndVisible = false;
			if (callback != null)
				callback(unlocked);
		}
	}
}
