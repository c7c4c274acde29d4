/*
 * Produces random eight-character IDs. GenerateUniqueID prefixes them with the numeric game ID and
 * keeps them distinct from this game's item data keys and from its own earlier results.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class UniqueIDGenerator
    {
        private static List<string> usedIds = new List<string>();
        private static bool initialized = false;
        private static int gameId = (int)LinkerGameGlobalManager.GameName;

        // 36 characters to use
        private static string[] chars = new string[36] {
            "A","B","C","D","E","F","G","H","I","J","K","L","M",
            "N","O","P","Q","R","S","T","U","V","W","X","Y","Z",
            "0","1","2","3","4","5","6","7","8","9"};

        public static string GenerateUniqueID()
        {
            if (!initialized)
            {
                // The first call forces a fresh read from disk and seeds the used list from this
                // game's item data keys.
                Initialize(SaveDataManager.LoadData(true));
            }

            string newId = string.Empty;
            do
            {
                // The game number is written in decimal before the eight characters; for example,
                // game 2 gives "2K3Z0A9QP".
                newId = gameId + GenerateID();
            }
            while (usedIds.Contains(newId));

            usedIds.Add(newId);

            return newId;
        }

        public static string GenerateID()
        {
            string newId = string.Empty;

            for (int i = 0; i < 8; ++i)
            {
                // Random.Range with ints excludes the upper bound, so indexes run from 0 to 35.
                int random = Random.Range(0, chars.Length);
                newId += chars[random];
            }

            return newId;
        }

        public static void Initialize(SaveDatabase db)
        {
            Dictionary<string, SaveData> gameItemData = db.GetGameItemData(gameId);
            // Replaces the used list, discarding any IDs generated before this call.
            usedIds = new List<string>(gameItemData.Keys);
            initialized = true;
        }
    }
}
