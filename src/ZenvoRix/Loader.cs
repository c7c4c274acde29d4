/*
 * Loads a scene by name and, once it has loaded, lets listeners add their own scenes to it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ZenvoRix
{
	public class Loader
	{
		public static event Action<Loader> OnLoadAdditionalScenes;

		private static string loadingScene;

		public string SceneName { get; private set; }

		public static string GetLoadingScene()
		{
			return loadingScene;
		}

		public static void LoadScene(string name)
		{
			loadingScene = name;
			SceneManager.sceneLoaded -= HandleSceneLoaded;
			SceneManager.sceneLoaded += HandleSceneLoaded;
			UnityLoader.LoadLevel(name);
		}

		private static void HandleSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			if (mode != LoadSceneMode.Single || scene.name != loadingScene)
				return;

			SceneManager.sceneLoaded -= HandleSceneLoaded;
			if (OnLoadAdditionalScenes != null)
				OnLoadAdditionalScenes(new Loader { SceneName = scene.name });
		}
	}
}
