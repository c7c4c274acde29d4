/*
 * The parental gate: a sum a small child can't read shows with a few answers to tap, and only the
 * right answer unlocks. A wrong answer or the close button refuses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DPParentsLock
{
	public static class DPParentsLockManager
	{
		private const string ViewPath = "DPParentsLock/DPParentsLock";

		private static Action<bool> onResult;
		private static GameObject view;

		public static bool IsActiveAndVisible { get { return view != null; } }

		public static void Show(Action<bool> onUnlockResult, bool showCloseButton, bool fullScreen)
		{
			if (view != null)
				Object.Destroy(view);
			int first = UnityEngine.Random.Range(11, 20);
			int second = UnityEngine.Random.Range(2, 10);
			int expectedAnswer = first * second;
			int[] answers = { expectedAnswer + first, expectedAnswer - second, expectedAnswer + second };
			answers[UnityEngine.Random.Range(0, answers.Length)] = expectedAnswer;
			string question = first + " x " + second + " = ?";
			onResult = onUnlockResult;

			view = Object.Instantiate(Resources.Load<GameObject>(ViewPath));
			Object.DontDestroyOnLoad(view);
			view.transform.Find("Question").GetComponent<Text>().text = question;
			for (int i = 0; i < answers.Length; i++)
			{
				int answer = answers[i];
				Transform button = view.transform.Find("Answer" + i);
				button.Find("Label").GetComponent<Text>().text = answer.ToString();
				button.GetComponent<Button>().onClick.AddListener(() => Finish(answer == expectedAnswer));
			}
			GameObject closeButton = view.transform.Find("CloseButton").gameObject;
			closeButton.SetActive(showCloseButton);
			closeButton.GetComponent<Button>().onClick.AddListener(Close);
			Debug.Log("[parents lock] " + question + " [" + string.Join("] [", answers) + "]");
		}

		public static void Close()
		{
			Finish(false);
		}

		private static void Finish(bool unlocked)
		{
			Action<bool> callback = onResult;
			onResult = null;
			if (view != null)
				Object.Destroy(view);
			view = null;
			if (callback != null)
				callback(unlocked);
		}
	}
}
