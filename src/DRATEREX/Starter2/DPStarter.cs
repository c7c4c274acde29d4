/*
 * The starter scene's object: it shows the splash while the game's start scene loads beneath it,
 * and stays until the game releases it once the framework is up.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.Starter2
{
	public class DPStarter : MonoBehaviour
	{
		public event Action OnReleaseComplete;

		[SerializeField] private string nextSceneName = "start";
		[SerializeField] private float releaseTime = 0.3f;

		public static DPStarter Instance { get; private set; }

		public static bool IsPresent { get { return Instance != null; } }

		private void Awake()
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		private void Start()
		{
			SceneManager.LoadScene(nextSceneName);
		}

		public void Release()
		{
			Invoke(nameof(CompleteRelease), releaseTime);
		}

		private void CompleteRelease()
		{
			Instance = null;
			if (OnReleaseComplete != null)
				OnReleaseComplete();
			Destroy(gameObject);
		}
	}
}
