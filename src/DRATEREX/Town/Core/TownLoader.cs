/*
 * Moves the game from scene to scene by scene id (game + scene, e.g. 10700 is the street). A load
 * plays the loading animation in, lets the global manager save the scene it leaves, loads the new
 * scene, initializes it (LocalSceneManager, which initializes the parts of the saved objects, and
 * the IInitializeable parts outside them), then plays the loading
 * animation out. Pause holds the loader before the animation out, PauseLoadWhiteScene holds it
 * behind the white screen before the switch.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
	public class TownLoader : MonoBehaviour
	{
		public static event Action OnLoadingAnimationInStart;
		public static event Action OnLoadProcessComplete;
		public static event Action OnLoaderCompleted;

		private const float ANIMATION_TIME = 0.5f;

		private static TownLoader instance;
		private static bool isLoading;
		private static bool isPaused;
		private static bool isWhiteScenePaused;

		/// <summary>How far the loading screen covers the scene, 0 to 1.</summary>
		public static float Cover { get; private set; }

		public static string CurrentSceneName
		{
			get { return SceneManager.GetActiveScene().name; }
		}

		private static TownLoader Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("TownLoader");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<TownLoader>();
				}
				return instance;
			}
		}

		private void OnDestroy()
		{
			isLoading = isPaused = isWhiteScenePaused = false;
		}

		public static bool IsLoading()
		{
			return isLoading;
		}

		public static void LoadSceneWithId(int sceneId)
		{
			LoadScene(GetSceneName(sceneId));
		}

		public static void ReloadCurrentScene()
		{
			LoadScene(CurrentSceneName);
		}

		public static void Pause()
		{
			isPaused = true;
		}

		public static void Resume()
		{
			isPaused = false;
		}

		public static void PauseLoadWhiteScene()
		{
			isWhiteScenePaused = true;
		}

		public static void ResumeLoadWhiteScene()
		{
			isWhiteScenePaused = false;
		}

		public static string GetSceneName(int sceneId)
		{
			int scene = sceneId % 10000;
			if (scene == 0)
				return "start";

			switch ((Games)(sceneId - scene))
			{
				case Games.Street: return ((StreetScenes)scene).ToString();
				case Games.Mall: return ((MallScenes)scene).ToString();
				case Games.Holiday: return ((HolidayScenes)scene).ToString();
				case Games.Pets: return ((PetsScenes)scene).ToString();
				default: return "SharedStreet";
			}
		}

		private static void LoadScene(string sceneName)
		{
			if (isLoading)
				return;

			isLoading = true;
			Instance.StartCoroutine(Instance.LoadProcess(sceneName));
		}

		private IEnumerator LoadProcess(string sceneName)
		{
			Debug.Log("TownLoader: loading " + sceneName);
			if (OnLoadingAnimationInStart != null)
				OnLoadingAnimationInStart();
			yield return AnimateCover(1f);

			while (isWhiteScenePaused)
				yield return null;

			LinkerGameGlobalManager.Instance.HandleSwitchingScene(CurrentSceneName, sceneName);
			SceneManager.LoadScene(sceneName);
			yield return null;

			InitializeScene(sceneName);
			if (OnLoadProcessComplete != null)
				OnLoadProcessComplete();

			while (isPaused)
				yield return null;

			yield return AnimateCover(0f);
			isLoading = false;
			if (OnLoaderCompleted != null)
				OnLoaderCompleted();
		}

		private IEnumerator AnimateCover(float target)
		{
			Tween tween = DOTween.To(value => Cover = value, Cover, target, ANIMATION_TIME);
			yield return new WaitWhile(() => tween.IsActive());
		}

		private static void InitializeScene(string sceneName)
		{
			LocalSceneManager localSceneManager = FindObjectOfType<LocalSceneManager>();
			if (localSceneManager == null)
				return;

			localSceneManager.Initialize();
			foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>().Where(behaviour => behaviour.gameObject.scene.name == sceneName))
			{
				if (behaviour is IInitializeable && behaviour.GetComponentInParent<SaveableObject>(true) == null)
					((IInitializeable)behaviour).Initialize();
			}
		}
	}
}
