/*
 * The loader of the base scene, the one loaded alone (not added to another): its name tells which
 * scene the game is in.
 */
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Core
{
    public class SceneLoader
    {
        private static readonly SceneLoader baseLoader = new SceneLoader();

        public static SceneLoader BaseLoader
        {
            get { return baseLoader; }
        }

        public string GetSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }
    }
}
