/*
 * Sends scene loads to Loader and, after Start subscribes, adds the "backbutton" scene on top the
 * first time a load targets any scene other than "allexamples".
 */
using UnityEngine;

namespace ZenvoRix
{
	public class ExampleLoader : MonoBehaviour
	{
		#region Static Methods
		public static void LoadScene(string name)
		{
			Loader.LoadScene(name);
		}
		#endregion
		#region MonoBehaviour Methods
		// Use this for initialization
		public void Start()
		{
			Loader.OnLoadAdditionalScenes += OnLoadAdditionalScenes;
		}
		#endregion
		#region Callback Methods
		private void OnLoadAdditionalScenes(Loader loader)
		{
			if (Loader.GetLoadingScene() != "allexamples")
			{
				// Unsubscribing first makes the back-button load happen only once per instance.
				Loader.OnLoadAdditionalScenes -= OnLoadAdditionalScenes;
				UnityLoader.LoadLevelAdditive("backbutton");
			}
		}
		#endregion
	}
}
