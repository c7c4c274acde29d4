/*
 * Reads an item or scene id: the game is its ten-thousands (Street 10000, ...), the scene its
 * hundreds within the game (for shared items the shared type), e.g. 30405 is Holiday, Forest.
 */
namespace DRATEREX.Town.Core
{
    public static class ItemTypeHelper
    {
        private const int gameStep = 10000;
        private const int sceneStep = 100;

        public static Games GetGame(int id)
        {
            return (Games)(id / gameStep * gameStep);
        }

        public static string GetGameName(int id)
        {
            return GetGame(id).ToString();
        }

        public static string GetSceneName(int id)
        {
            int scene = id % gameStep / sceneStep * sceneStep;
            switch (GetGame(id))
            {
                case Games.Street:
                    return ((StreetScenes)scene).ToString();
                case Games.Mall:
                    return ((MallScenes)scene).ToString();
                case Games.Holiday:
                    return ((HolidayScenes)scene).ToString();
                case Games.Pets:
                    return ((PetsScenes)scene).ToString();
                default:
                    return ((SharedType)scene).ToString();
            }
        }
    }
}
