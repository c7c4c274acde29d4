/*
 * Static wrappers over SceneManager: Additive keeps the open scenes, Single replaces them, and the
 * Async forms return the AsyncOperation.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

namespace ZenvoRix
{
    public class UnityLoader
    {
        public static void LoadLevelAdditive(string scene)
        {
            SceneManager.LoadScene(scene, LoadSceneMode.Additive);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string scene)
        {
            return SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
        }

        public static void LoadLevel(string scene)
        {
            SceneManager.LoadScene(scene, LoadSceneMode.Single);
        }

        /// <summary>
        /// Single mode unloads all scenes that are open once the new one has loaded.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string scene)
        {
            return SceneManager.LoadSceneAsync(scene, LoadSceneMode.Single);
        }
    }
}
