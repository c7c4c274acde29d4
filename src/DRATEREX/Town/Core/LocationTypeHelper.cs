/*
 * The location (scene id: game + scene, e.g. 10700) of the scene that is open, found back from its
 * name through TownLoader's id-to-name rule among the current game's and the shared scenes.
 */
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Core
{
    public static class LocationTypeHelper
    {
        const int SceneStep = 100;
        const int GameStep = 10000;

        static string cachedSceneName;
        static int cachedLocationId;

        public static string GetCurrentSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }

        public static int GetCurrentLocationId()
        {
            string sceneName = GetCurrentSceneName();

            if( sceneName != cachedSceneName )
            {
                cachedLocationId = GetLocationId( sceneName );
                cachedSceneName = sceneName;
            }

            return cachedLocationId;
        }

        static int GetLocationId( string sceneName )
        {
            foreach( Games game in new Games[] { LinkerGameGlobalManager.GameName, Games.Shared } )
            {
                for( int scene = 0; scene < GameStep; scene += SceneStep )
                {
                    if( TownLoader.GetSceneName( ( int )game + scene ) == sceneName )
                        return ( int )game + scene;
                }
            }

            return ( int )LinkerGameGlobalManager.GameName;
        }
    }
}
