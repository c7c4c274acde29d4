/*
 * The whole save file: per location (scene id) the hierarchy of its saveable objects and their save
 * records, the animal dock of each game (kept as the game's Dummy location), items that lost their
 * place (orphans, per game), where each animal is, the time of day per game, the season and the
 * signature. Several games share it; each keeps only its own locations.
 */
using System;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public class SaveDatabase
    {
        /// <summary>
        /// The scene record of one animal. CurrentSceneID also decides which game the entry belongs
        /// to when a game's data is inserted or removed.
        /// </summary>
        public struct AnimalLocationData
        {
            public int CurrentSceneID;
            public string UniqueDataID;
        }

        /// <summary> Scene index of the Dummy scene, the location that holds a game's dock. </summary>
        const int DockSceneIndex = 9900;

        public SaveDataSignature signature;
        public TownSeason CurrentSeason;
        /// <summary>
        /// Names of the games whose default data has been inserted; RemoveDataOfGame takes a name
        /// out again.
        /// </summary>
        public List<string> SavedGames = new List<string>();
        public Dictionary<AnimalType, AnimalLocationData> AnimalData = new Dictionary<AnimalType, AnimalLocationData>();
        public Dictionary<int, HierarchyData> SceneHierarchies = new Dictionary<int, HierarchyData>();
        /// <summary>
        /// Location id, then UniqueId, to save record. Dock locations are stored here too.
        /// </summary>
        public Dictionary<int, Dictionary<string, SaveData>> ItemData = new Dictionary<int, Dictionary<string, SaveData>>();
        /// <summary>
        /// Keyed by the game name taken from each record's DefaultLocationId, not its current
        /// location.
        /// </summary>
        public Dictionary<string, Dictionary<string, SaveData>> OrphanItems = new Dictionary<string, Dictionary<string, SaveData>>();
        /// <summary>
        /// Created with an empty time-state map, since SaveTimeState writes into it by key without
        /// checking for null.
        /// </summary>
        public GlobalSaveData GlobalData = new GlobalSaveData() { TimeState = new Dictionary<string, TimeState>() };

        static string CurrentGameName
        {
            get { return LinkerGameGlobalManager.GameName.ToString(); }
        }

        /// <summary>
        /// The game name of any location id, by its ten-thousands. For example, 30405 gives 30000,
        /// which is the Holiday game.
        /// </summary>
        static string GetGameName( int locationId )
        {
            return ItemTypeHelper.GetGame( locationId ).ToString();
        }

        /// <summary>
        /// The Dummy location of the same game. For example, 10700 becomes 10000 + 9900 = 19900.
        /// </summary>
        static int GetDockLocationId( int locationId )
        {
            return ( int )ItemTypeHelper.GetGame( locationId ) + DockSceneIndex;
        }

        #region Signature

        /// <summary>
        /// The new signature carries only the running game and its version in its version map, with
        /// the local time in round-trip ("o") format. How it is combined with the stored signature
        /// is up to ApplySignature.
        /// </summary>
        public void SetSignature( int gameDataVersion )
        {
            Games game = LinkerGameGlobalManager.GameName;
            SaveDataSignature newSignature = new SaveDataSignature()
            {
                game = game,
                timeStamp = DateTime.Now.ToString( "o" ),
                dataVersionNo = gameDataVersion,
                gameDataVersionDictionary = new Dictionary<Games, int>() { { game, gameDataVersion } },
            };

            signature.ApplySignature( newSignature );
        }

        #endregion

        #region Games

        /// <summary>
        /// Copies only the running game's entries. Whole locations and animal entries are replaced,
        /// and the dictionaries themselves are shared with defaultData, not cloned. Orphans and
        /// time state are not copied.
        /// </summary>
        public void InsertDefaultGameData( SaveDatabase defaultData )
        {
            string game = CurrentGameName;

            foreach( KeyValuePair<int, HierarchyData> scene in defaultData.SceneHierarchies )
            {
                if( GetGameName( scene.Key ) == game )
                    SceneHierarchies[scene.Key] = scene.Value;
            }

            foreach( KeyValuePair<int, Dictionary<string, SaveData>> scene in defaultData.ItemData )
            {
                if( GetGameName( scene.Key ) == game )
                    ItemData[scene.Key] = scene.Value;
            }

            foreach( KeyValuePair<AnimalType, AnimalLocationData> animal in defaultData.AnimalData )
            {
                if( GetGameName( animal.Value.CurrentSceneID ) == game )
                    AnimalData[animal.Key] = animal.Value;
            }

            if( !SavedGames.Contains( game ) )
                SavedGames.Add( game );
        }

        /// <summary>
        /// Keys are copied into lists first because a dictionary cannot be changed while it is
        /// enumerated. Enum.Parse throws when game is not a Games name, but it is only reached when
        /// the signature has a version map.
        /// </summary>
        public void RemoveDataOfGame( string game )
        {
            foreach( int locationId in new List<int>( ItemData.Keys ) )
            {
                if( GetGameName( locationId ) == game )
                    ItemData.Remove( locationId );
            }

            foreach( int locationId in new List<int>( SceneHierarchies.Keys ) )
            {
                if( GetGameName( locationId ) == game )
                    SceneHierarchies.Remove( locationId );
            }

            foreach( KeyValuePair<AnimalType, AnimalLocationData> animal in new List<KeyValuePair<AnimalType, AnimalLocationData>>( AnimalData ) )
            {
                if( GetGameName( animal.Value.CurrentSceneID ) == game )
                    AnimalData.Remove( animal.Key );
            }

            OrphanItems.Remove( game );
            GlobalData.TimeState.Remove( game );
            SavedGames.Remove( game );

            if( signature.gameDataVersionDictionary != null )
                signature.gameDataVersionDictionary.Remove( ( Games )Enum.Parse( typeof( Games ), game ) );
        }

        /// <summary>
        /// Gathers every record of the game that gameId belongs to into one map. Any id of the game
        /// works, e.g. 20300 and 20000 both select the game at 20000. If two locations hold the
        /// same UniqueId, the one enumerated last wins.
        /// </summary>
        public Dictionary<string, SaveData> GetGameItemData( int gameId )
        {
            Dictionary<string, SaveData> gameItems = new Dictionary<string, SaveData>();
            string game = GetGameName( gameId );

            foreach( KeyValuePair<int, Dictionary<string, SaveData>> scene in ItemData )
            {
                if( GetGameName( scene.Key ) != game )
                    continue;

                foreach( KeyValuePair<string, SaveData> item in scene.Value )
                    gameItems[item.Key] = item.Value;
            }

            return gameItems;
        }

        #endregion

        #region Scenes

        /// <summary>
        /// Returns null when the location was never saved. GetDockData swaps in an empty hierarchy
        /// for that case.
        /// </summary>
        public HierarchyData GetSceneHierarchyData( int locationId )
        {
            HierarchyData hierarchy = null;
            SceneHierarchies.TryGetValue( locationId, out hierarchy );
            return hierarchy;
        }

        public Dictionary<string, SaveData> GetSceneItemData( int locationId )
        {
            Dictionary<string, SaveData> items = null;
            ItemData.TryGetValue( locationId, out items );
            return items;
        }

        public void RemoveDataOfScene( int locationId )
        {
            SceneHierarchies.Remove( locationId );
            ItemData.Remove( locationId );
        }

        /// <summary>
        /// The hierarchy's dataId must be the location id as a number; int.Parse throws otherwise.
        /// </summary>
        public void SaveScene( HierarchyData sceneHierarchy, List<SaveData> saveDatas )
        {
            StoreLocation( int.Parse( sceneHierarchy.dataId ), sceneHierarchy, saveDatas );
        }

        /// <summary>
        /// Replaces the location's whole item map, so a record left out of saveDatas is dropped
        /// from this location. A repeated UniqueId keeps the later record. Each animal record also
        /// moves its AnimalData entry here.
        /// </summary>
        void StoreLocation( int locationId, HierarchyData hierarchy, List<SaveData> saveDatas )
        {
            Dictionary<string, SaveData> items = new Dictionary<string, SaveData>();

            foreach( SaveData data in saveDatas )
            {
                items[data.UniqueId] = data;
                TrackAnimal( data, locationId );
            }

            SceneHierarchies[locationId] = hierarchy;
            ItemData[locationId] = items;
        }

        /// <summary>
        /// An animal has one entry, keyed by its type, so the location saved last wins.
        /// </summary>
        void TrackAnimal( SaveData data, int locationId )
        {
            AnimalSaveData animal = data as AnimalSaveData;

            if( animal != null )
                AnimalData[animal.AnimalType] = new AnimalLocationData() { CurrentSceneID = locationId, UniqueDataID = animal.UniqueId };
        }

        #endregion

        #region Dock

        /// <summary>
        /// The dock of the running game, found through the location of the open scene.
        /// </summary>
        public Dictionary<string, SaveData> GetDockItemData()
        {
            return GetSceneItemData( GetDockLocationId( LocationTypeHelper.GetCurrentLocationId() ) );
        }

        /// <summary>
        /// Never gives null: a missing dock comes back as empty objects. These are not stored until
        /// SaveDock is called.
        /// </summary>
        public void GetDockData( out Dictionary<string, SaveData> dockItems, out HierarchyData dockHierarchy, int locationId )
        {
            int dockLocationId = GetDockLocationId( locationId );

            dockItems = GetSceneItemData( dockLocationId ) ?? new Dictionary<string, SaveData>();
            dockHierarchy = GetSceneHierarchyData( dockLocationId ) ?? new HierarchyData();
        }

        public void ClearDockData()
        {
            RemoveDataOfScene( GetDockLocationId( LocationTypeHelper.GetCurrentLocationId() ) );
        }

        public void SaveDock( HierarchyData dockHierarchy, List<SaveData> saveDatas )
        {
            StoreLocation( GetDockLocationId( LocationTypeHelper.GetCurrentLocationId() ), dockHierarchy, saveDatas );
        }

        #endregion

        #region Orphans

        /// <summary>
        /// A later record with the same UniqueId replaces the earlier one. A game's bucket is
        /// created on first use.
        /// </summary>
        public void AddOrphinData( SaveData data )
        {
            string game = GetGameName( data.DefaultLocationId );
            Dictionary<string, SaveData> orphans;

            if( !OrphanItems.TryGetValue( game, out orphans ) )
            {
                orphans = new Dictionary<string, SaveData>();
                OrphanItems.Add( game, orphans );
            }

            orphans[data.UniqueId] = data;
        }

        /// <summary>
        /// Does nothing when the game has no orphan bucket or the id is not in it.
        /// </summary>
        public void RemoveOrphinData( SaveData data )
        {
            Dictionary<string, SaveData> orphans;

            if( OrphanItems.TryGetValue( GetGameName( data.DefaultLocationId ), out orphans ) )
                orphans.Remove( data.UniqueId );
        }

        #endregion

        #region Portals

        /// <summary>
        /// Moves each animal that went through a door, with all it holds, from the current scene to the
        /// door of the target scene.
        /// </summary>
        public void AddPortalData( List<ActionAreaDoorPortal.PortalData> portalData )
        {
            // Every door move is taken from the scene that is open now.
            int currentLocationId = LocationTypeHelper.GetCurrentLocationId();

            foreach( ActionAreaDoorPortal.PortalData portal in portalData )
            {
                MoveToScene( portal.targetAnimal.UniqueDataID, currentLocationId, portal.targetSceneId, portal.targetSceneAreaID );
            }
        }

        /// <summary>
        /// Moves an object's subtree and its records from one location to another. It does nothing
        /// when uniqueId is not in the source hierarchy. The subtree's records are gathered before
        /// the subtree is removed from the source.
        /// </summary>
        void MoveToScene( string uniqueId, int fromLocationId, int toLocationId, string targetParentId )
        {
            HierarchyData fromHierarchy = GetSceneHierarchyData( fromLocationId );
            HierarchyData movedHierarchy = HierarchyHelper.GetHierarchyFromId( fromHierarchy, uniqueId );

            if( movedHierarchy == null )
                return;

            Dictionary<string, SaveData> fromItems = GetSceneItemData( fromLocationId );
            Dictionary<string, SaveData> movedItems = new Dictionary<string, SaveData>();
            HierarchyHelper.GetSaveDataFromHierarchy( movedHierarchy, fromItems, ref movedItems );
            HierarchyHelper.RemoveItemFromHierarchy( fromHierarchy, uniqueId, ref fromItems, true );

            HierarchyData toHierarchy = GetSceneHierarchyData( toLocationId );

            // A target that was never saved gets a new hierarchy whose dataId is its location id,
            // so a later SaveScene of it can parse that id.
            if( toHierarchy == null )
            {
                toHierarchy = new HierarchyData() { dataId = toLocationId.ToString() };
                SceneHierarchies[toLocationId] = toHierarchy;
            }

            Dictionary<string, SaveData> toItems = GetSceneItemData( toLocationId );

            if( toItems == null )
            {
                toItems = new Dictionary<string, SaveData>();
                ItemData[toLocationId] = toItems;
            }

            // The subtree goes under the door area with targetParentId, or under the scene root
            // when no such area exists.
            HierarchyData door = HierarchyHelper.GetHierarchyFromId( toHierarchy, targetParentId );
            ( door ?? toHierarchy ).children.Add( movedHierarchy, 0 );

            // Only LocationId changes, so DefaultLocationId still names the home location. Animals
            // are re-tracked so AnimalData points to the target.
            foreach( SaveData data in movedItems.Values )
            {
                data.LocationId = toLocationId;
                toItems[data.UniqueId] = data;
                TrackAnimal( data, toLocationId );
            }
        }

        #endregion

        #region Time

        /// <summary>
        /// Time of day is kept per game name, so each game sharing the file has its own.
        /// </summary>
        public void SaveTimeState( TimeState timeState )
        {
            GlobalData.TimeState[CurrentGameName] = timeState;
        }

        /// <summary>
        /// Gives the default value when the running game has no saved time state.
        /// </summary>
        public TimeState GetCurrentTimeState()
        {
            TimeState timeState;
            GlobalData.TimeState.TryGetValue( CurrentGameName, out timeState );
            return timeState;
        }

        #endregion
    }
}
