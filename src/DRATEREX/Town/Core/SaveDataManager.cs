/*
 * Loads, caches and writes the save database as JSON in a folder from DPApplicationLinkerManager,
 * next to a small modifier file that records which game last wrote it and whether that write
 * finished. LoadData reads and deserializes the file once. On every fresh read it drops the data
 * of games whose recorded version trails the highest one, and of games for which
 * HasApplicationInstalled reports false. It then fills in this game's data and animals from a
 * bundled default database. SaveData brackets the write with "Start" and "End" markers and
 * replaces the cache with the object it stored. LoadDefaultData and SaveDefaultData read and write
 * that bundled default file.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;

namespace DRATEREX.Town.Core {

    public class SaveDataManager {

        /// <summary>
        /// Both path getters pass this to GetSharedFolderPath, so the save file and the modifier
        /// file always sit in the same folder.
        /// </summary>
        static string groupIdentifier = "group.com.zenletix.town";

        static string saveDataName = "savedata.json";

        static string defaultDataLocation = "Assets/Resources/";

        static string defaultDataName = "defaultsavedata";

        static string saveDataModifierName = "savedatamodifier.json";

        /// <summary>
        /// The modifier file gets this suffix before each SaveData write and SaveDataEndState after
        /// it. IsFinishSaveData looks for the end marker.
        /// </summary>
        public static string SaveDataStartState = "Start";

        public static string SaveDataEndState = "End";

        /// <summary>
        /// Holds the last text read from the modifier file. LoadDataModifier and IsFinishSaveData
        /// share it and overwrite it on each call.
        /// </summary>
        static string modifierstring;

        /// <summary>
        /// Caches the raw JSON text of the default database, not a parsed object, so each
        /// LoadDefaultData call deserializes a new SaveDatabase that callers may change freely.
        /// </summary>
        static string defaultDatabaseCache = string.Empty;

        /// <summary>
        /// LoadData returns this database and SaveData replaces it. It is null until the first load
        /// and again after DeleteSaveData.
        /// </summary>
        static SaveDatabase saveDatabaseCache = null;

        /// <summary>
        /// Computed once when the class is first used, from the game enum's name. It is the key
        /// looked up in SavedGames and the prefix of the modifier text.
        /// </summary>
        readonly static string CurrentGameName = LinkerGameGlobalManager.GameName.ToString();

        /// <summary> Should never over half of int,potentially large number could cause bug </summary>
        static int gameDataVersion = 5;

        /// <summary>
        /// Both path helpers log and return folder + "/" + file name. They do not create the
        /// folder; SaveDataModifier does.
        /// </summary>
        static string GetSavePath() {
            string sharedFolderPath = DPApplicationLinkerManager.GetSharedFolderPath(groupIdentifier);
            string saveFilePath = sharedFolderPath + "/" + saveDataName;

            Debug.Log(saveFilePath);

            return saveFilePath;
        }

        static string GetModifierSavePath() {
            string sharedFolderPath = DPApplicationLinkerManager.GetSharedFolderPath(groupIdentifier);
            string saveFilePath = sharedFolderPath + "/" + saveDataModifierName;

            Debug.Log(saveFilePath);

            return saveFilePath;
        }

        /// <summary>
        /// Without reload, a non-null cache is returned as is and none of the clean-up steps below
        /// run again. With reload, or on the first call, the file is read again.
        /// </summary>
        public static SaveDatabase LoadData(bool reload = false) {
            if (saveDatabaseCache != null && !reload) {
                Debug.Log("Reading cached savedata...");
            }
            else {
                Debug.Log("Reading savedata...");

                try {
                    // Throws if the file is missing or unreadable, and the catch below logs it. If
                    // this happens during a reload, the earlier cache is kept, because only a
                    // failed deserialize sets it to null.
                    string saveData = File.ReadAllText(GetSavePath());

                    saveData = SaveDataParseManager.TryParseSaveData(saveData);

                    object loadedDataObject = null;
                    bool successfullyLoadedDatabase = DataStorage.LoadObjectFromString(saveData, typeof(SaveDatabase), out loadedDataObject);

                    if (successfullyLoadedDatabase) {
                        saveDatabaseCache = loadedDataObject as SaveDatabase;

                        // Version clean-up runs only on data that deserialized, and before the
                        // filters below.
                        TryCleanOldGameData(saveDatabaseCache);
                    }
                    else {
                        Debug.Log("SaveDataManager: Error loading savedata, resetting to defaultData.");
                        saveDatabaseCache = null;
                    }
                }
                catch (System.Exception error) {
                    Debug.Log("Failed to load savedata : " + error);
                }

                // Missing or corrupt save data falls back to an empty database, which the next
                // steps fill from defaults.
                if (saveDatabaseCache == null) {
                    saveDatabaseCache = new SaveDatabase();
                }

                // Runs in this order: data of uninstalled games is removed, then this game's
                // defaults are inserted if absent, then any animal type from the default database
                // that is still missing is added.
                FilterOutInvalidGameData(saveDatabaseCache);

                AssureDatabaseContainsNativeGameData(saveDatabaseCache);

                AssureDatabaseContainsNativeAnimals(saveDatabaseCache);
            }

            return saveDatabaseCache;
        }

        /// <summary>
        /// Clean game data with old version number.
        /// </summary>
        static void TryCleanOldGameData(SaveDatabase database) {
            // Makes two passes over every Games value except Shared. The first finds the highest
            // version in the signature; the second removes each game whose version is lower. A
            // game with no positive recorded version is skipped in both passes, because
            // TryGetGameDataVersion returns false for it. Example: versions {A: 4, B: 5, C: none}
            // give a highest of 5, so only A's data is removed.
            int highestDataVersion = 0;
            // This local shadows the static gameDataVersion field, so the comparisons below use
            // versions read from the signature, never the constant 5.
            int gameDataVersion;
            List<Games> gameUnderDatabaseManagement = new List<Games>(System.Enum.GetValues(typeof(Games)) as Games[]);
            // Shared is excluded, so its data is never removed by version.
            gameUnderDatabaseManagement.Remove(Games.Shared);

            for (int i = 0; i < gameUnderDatabaseManagement.Count; i++) {
                if (database.signature.TryGetGameDataVersion(gameUnderDatabaseManagement[i], out gameDataVersion))
                {
                    if (highestDataVersion < gameDataVersion) {
                        highestDataVersion = gameDataVersion;
                    }
                }
            }

            Debug.Log("SaveDataManager: highest game data version is " + highestDataVersion + ".");

            for (int i = 0; i < gameUnderDatabaseManagement.Count; i++) {
                if (database.signature.TryGetGameDataVersion(gameUnderDatabaseManagement[i], out gameDataVersion))
                {
                    if (gameDataVersion < highestDataVersion) {
                        Debug.Log("SaveDataManager: save data of " + gameUnderDatabaseManagement[i] + " (" + gameDataVersion + ") is out of date, clean old game data.");

                        database.RemoveDataOfGame(gameUnderDatabaseManagement[i].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Call this to write into it
        /// </summary>
        public static void SaveData(SaveDatabase saveData) {
            Debug.Log("Writing savedata...");

            // "Start" is written before the save file and "End" only after it is stored. A write
            // interrupted in between leaves "Start", and IsFinishSaveData then returns false. This
            // call also creates the folder that StoreObjectToFile writes into.
            SaveDataManager.SaveDataModifier(SaveDataStartState);

            saveData.CurrentSeason = LinkerGameGlobalManager.CurrentSeason;

            // Stamps the signature with the constant data version. On a later load,
            // TryCleanOldGameData compares this stamp with other games' stamps.
            saveData.SetSignature(SaveDataManager.gameDataVersion);

            DataStorage.StoreObjectToFile(saveData, GetSavePath(), false);

            // Cache the new save data object to ensure it's not reload every save data checkpoint.
            saveDatabaseCache = saveData;

            SaveDataManager.SaveDataModifier(SaveDataEndState);
        }

        /// <summary>
        /// Removes both files and clears the cache, so the next LoadData reads from disk, fails,
        /// and rebuilds from defaults. Animal.SecretAnimalDictionary is also cleared.
        /// </summary>
        public static void DeleteSaveData() {
            Debug.Log("Deleting local savedata...");

            DataStorage.DeleteFile(GetSavePath());
            saveDatabaseCache = null;

            DataStorage.DeleteFile(GetModifierSavePath());

            Animal.SecretAnimalDictionary.Clear();
        }

        #region Default data
        /// <summary>
        /// Loads Zenletix Town's default save data (for default save)
        /// </summary>
        public static SaveDatabase LoadDefaultData(bool reload = false) {
            // The resource name is defaultDataName followed by the game enum's name, with no
            // extension, as Resources.Load expects. The text is loaded once and reused unless
            // reload is true.
            if (string.IsNullOrEmpty(defaultDatabaseCache) || reload) {
                defaultDatabaseCache = Resources.Load<TextAsset>(defaultDataName + LinkerGameGlobalManager.GameName).text;
            }

            object loadedDataObject = null;
            SaveDatabase defaultData = null;
            bool successfullyLoadedData = DataStorage.LoadObjectFromString(defaultDatabaseCache, typeof(SaveDatabase), out loadedDataObject);

            if (successfullyLoadedData) {
                defaultData = loadedDataObject as SaveDatabase;
            }

            // Never returns null: a failed deserialize logs an error and yields an empty
            // SaveDatabase.
            if (defaultData == null) {
                Debug.LogError("Error: No default data found of this game.");
                defaultData = new SaveDatabase();
            }

            return defaultData;
        }

        public static void SaveDefaultData(SaveDatabase defaultData) {
            Debug.Log("Writing default savedata...");

            // Stamped with the same constant version as regular saves.
            defaultData.SetSignature(SaveDataManager.gameDataVersion);

            // Writes the file that LoadDefaultData loads as a TextAsset. It uses the same base
            // name and game enum name, with .json added here and left off for Resources.Load.
            DataStorage.StoreObjectToFile(defaultData, defaultDataLocation + defaultDataName + LinkerGameGlobalManager.GameName + ".json",
                true);
        }
        #endregion

        #region Save data modifier
        /// <summary>
        /// Returns the game named before the first underscore of the modifier text, matched against
        /// Games ignoring case. If the file is missing or the name does not parse, it returns the
        /// current game.
        /// </summary>
        public static Games LoadDataModifier() {
            Debug.Log("Reading savedata modifier...");

            modifierstring = string.Empty;
            Games gameName = LinkerGameGlobalManager.GameName;

            try {
                modifierstring = File.ReadAllText(GetModifierSavePath());

                try
                {
                    // Only the part before the first '_' is used; the state suffix is ignored
                    // here.
                    string[] parsedModifierString = modifierstring.Split('_');

                    gameName = (Games)System.Enum.Parse(typeof(Games), parsedModifierString[0], true);
                }
                catch (System.Exception)
                {
                    Debug.Log("Failed to parse loaded modifier : " + modifierstring + " to game enum, using current game.");
                }
            }
            catch (System.Exception error) {
                Debug.Log("Failed to load savedata modifier: " + error);
            }

            return gameName;
        }

        public static void SaveDataModifier(string saveState) {
            Debug.Log("Writing savedata modifier...");

            try
            {
                // Ensure the folder exists
                Directory.CreateDirectory(Path.GetDirectoryName(GetModifierSavePath()));
                
                // The text is the game name, an underscore and the state. Any failure is logged
                // and swallowed, so SaveData goes on even if no marker was written.
                File.WriteAllText(GetModifierSavePath(), CurrentGameName + "_" + saveState);
            }
            catch (System.Exception error)
            {
                Debug.Log("Problem during saving, current process not saved.\n" + error);
            }
        }

        /// <summary>
        /// True only when the modifier file exists and names a different game. A missing or
        /// unparsable file counts as written by this game.
        /// </summary>
        public static bool IsDataModifiedOutside() {
            Games modifierGameName = LoadDataModifier();

            return (modifierGameName != LinkerGameGlobalManager.GameName);
        }

        public static bool IsFinishSaveData() {
            // Unlike LoadDataModifier, this read has no try/catch, so a missing modifier file, as
            // after DeleteSaveData, throws to the caller.
            modifierstring = File.ReadAllText(GetModifierSavePath());

            // Checks Contains rather than the suffix, so any modifier text with "End" anywhere
            // counts as finished.
            return modifierstring.Contains(SaveDataEndState);
        }
        #endregion

        #region Private static functions
        static void AssureDatabaseContainsNativeGameData(SaveDatabase database) {
            // Membership in SavedGames decides whether this game's data exists. When it is absent,
            // the secret animal dictionary is cleared before the default game data is merged in.
            if (!database.SavedGames.Contains(CurrentGameName)) {
                Debug.Log("Savedata does not possess native game data.");

                Animal.SecretAnimalDictionary.Clear();
                LoadDefaultGameData(database);
            }
            else {
                Debug.Log("Savedata possessess native game data, continuing.");
            }
        }

        static void AssureDatabaseContainsNativeAnimals(SaveDatabase database) {
            // Compares animal types in the loaded database with those in a newly loaded default
            // database, and copies each missing animal's item record across with AddOrphinData.
            List<AnimalType> currentDatabaseAnimalTypes = new List<AnimalType>(database.AnimalData.Keys);

            SaveDatabase defaultDatabase = SaveDataManager.LoadDefaultData();
            List<AnimalType> defaultDatabaseAnimalTypes = new List<AnimalType>(defaultDatabase.AnimalData.Keys);

            Debug.Log("Assuring database contains all native animals.");
            foreach (AnimalType animalType in defaultDatabaseAnimalTypes)
            {
                if (currentDatabaseAnimalTypes.Contains(animalType))
                {
                    Debug.Log("Savedata contains native animal " + animalType.ToString());
                }
                else
                {
                    Debug.Log("Savedata does not possess native animal " + animalType.ToString());
                    // Requires the default database to hold an ItemData entry under the animal's
                    // CurrentSceneID and UniqueDataID. The dictionary indexers throw if either key
                    // is absent.
                    SaveDatabase.AnimalLocationData animalData = defaultDatabase.AnimalData[animalType];
                    int sceneID = animalData.CurrentSceneID;
                    string uniqueAnimalID = defaultDatabase.AnimalData[animalType].UniqueDataID;
                    SaveData saveData = defaultDatabase.ItemData[sceneID][uniqueAnimalID];

                    database.AddOrphinData(saveData);
                }
            }
        }

        static void LoadDefaultGameData(SaveDatabase database) {
            Debug.Log("Loading in default game data.");

            SaveDatabase defaultData = SaveDataManager.LoadDefaultData();

            if (defaultData == null) {
                Debug.Log("Error, missing default gamedata.");
            }
            else {
                database.InsertDefaultGameData(defaultData);
            }
        }

        /// <summary>
        /// Should not included not native game data and game lead to unstable behaviour.
        /// Example: Leave CDGame with Shin, then enter remote game.
        /// </summary>
        static void FilterOutInvalidGameData(SaveDatabase database) {
            // Iterates a copy of SavedGames, so the loop is unaffected if RemoveDataOfGame changes
            // that collection.
            List<string> savedGames = new List<string>(database.SavedGames);

            foreach (string savedGame in savedGames) {
                // The current game and Shared are always kept. Every other game is kept only while
                // HasApplicationInstalled reports true for the URL that
                // TownApplicationLinkerHelper returns for it.
                if (savedGame.Equals(CurrentGameName) || savedGame.Equals(Games.Shared.ToString())) {
                    continue;
                }

                string url = TownApplicationLinkerHelper.GetAppURL(savedGame);
                bool hasApp = DPApplicationLinkerManager.HasApplicationInstalled(url);

                if (!hasApp) {
                    Debug.Log("User does not have game " + savedGame + ", removing relevant data from savefile.");

                    database.RemoveDataOfGame(savedGame);
                }
            }
        }

        #endregion
    }
}
