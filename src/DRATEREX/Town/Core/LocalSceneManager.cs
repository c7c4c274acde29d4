/*
 * Acts as the per-scene hub: it builds the scene from save data in Initialize and writes it back
 * in SaveSceneData. Initialize sets the static instance, creates the item lists and initializes
 * the camera, dock and front plan. In play mode it also shows the UI and checks for the global
 * manager and music player, then loads saved data through SceneBuilder before raising
 * OnSceneInitialized. Items report themselves through the Notify methods, which fill activeItems,
 * orphanItems and portalData. SaveSceneData combines those lists with the scene, dock and time
 * state into one SaveDatabase and writes it through SaveDataManager, but only after the
 * initialized flag is set.
 */
using System;
using System.Collections.Generic;
using EasyEditor;
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class LocalSceneManager : SaveableObjectStatic
    {
        public bool SandBoxMode { get { return sandboxMode; } }
        public bool DontLoadData { get { return dontLoadData; } }
        public List<ItemBase> ActiveItems { get { return activeItems; } }
        public SoundPlayer SoundPlayer { get { return soundPlayer; } }
        public CameraController CameraController { get { return cameraController; } }

        /// <summary>Triggers when the scene and items has finished loading.</summary>
        public Action OnSceneInitialized;
		/// <summary>
		/// Raised inside SaveSceneData after orphans are stored and dragged items released, just
		/// before the scene hierarchy is written.
		/// </summary>
		public Action OnScenePreparingSave;

        #region Static instance

        /// <summary>
        /// Found lazily by searching the scene, or set directly by Initialize. It stays null, with
        /// an error logged, when no manager exists.
        /// </summary>
        static LocalSceneManager _instance;
        public static LocalSceneManager Instance
        {
            get
            {
                if( _instance == null )
                {
                    _instance = FindInstance();
                }
                return _instance;
            }
        }
        private static LocalSceneManager FindInstance()
        {
            LocalSceneManager result = FindObjectOfType<LocalSceneManager>();

            if( result == null )
                Debug.LogError( "No LocalSceneManager found in scene!" );

            return result;
        } 
        #endregion

        /// <summary>
        /// When false, Initialize skips the enter-area analytics event.
        /// </summary>
        [SerializeField] bool logEnterEvent = true;

        /// <summary>
        /// Portal triggers for this scene, with at most one entry per target animal. Created in
        /// Initialize and appended to the database on save.
        /// </summary>
        List<ActionAreaDoorPortal.PortalData> portalData;
        /// <summary>
        /// Set only at the end of Initialize. SaveSceneData returns immediately until then.
        /// </summary>
        bool initialized;

        #region Components

        [Inspector( group = "Save data" )]
        [Message( text = "Toggle on to prevent any data being saved during playsession." )]
        [SerializeField] bool sandboxMode;
        [Message( text = "Toggle on to prevent any data being load for test scene." )]
        [SerializeField] bool dontLoadData;

        [Inspector( group = "Items" )]
        [SerializeField, ReadOnly] List<ItemBase> activeItems;
        /// <summary>
        /// Draggables that left their default place. On save, their data goes to the database's
        /// orphan list and the objects return to the pool.
        /// </summary>
        [SerializeField, ReadOnly] List<ItemDraggable> orphanItems;

        [Inspector( group = "Other settings" )]
        [SerializeField] DPPlane dragPlane;
        [SerializeField] AnimalDock animalDock;
        [SerializeField] ItemDraggableFrontPlan frontPlan;
        [SerializeField] SceneBuilder sceneBuilder;
        [SerializeField] CameraController cameraController;
        [SerializeField] DayNightController dayNightController;
        [SerializeField] SoundPlayer soundPlayer;
        #endregion

        void Awake()
        {
        }

        /// <summary>
        /// Drops all subscribers, so the events no longer reference listeners after this object is
        /// destroyed.
        /// </summary>
        void OnDestroy()
        {
            OnSceneInitialized = null;
            OnScenePreparingSave = null;
        }

        void MarkCurrentSceneDirty()
        {
        }

        #region Initialization.

        /// <summary>
        /// Steps run in a set order. The lists are recreated first, so items that notify during
        /// setup land in fresh lists. sceneBuilder.Initialize must precede LoadLocalSaveData, which
        /// calls into it. OnSceneInitialized fires even when loading was skipped by DontLoadData or
        /// edit mode, and initialized is set last, so a save during these steps is ignored.
        /// </summary>
        [Inspector( group = "General" )]
        public override void Initialize()
        {
            //Static fields.
            _instance = this;

            //Instance scope.
            activeItems = new List<ItemBase>();
            orphanItems = new List<ItemDraggable>();
            portalData = new List<ActionAreaDoorPortal.PortalData>();
            cameraController.Initialize();
            animalDock.Initialize();
            frontPlan.Initialize();

            #region init sound player
            // Sound, UI and the presence checks run only in play mode, so Initialize can also be
            // run from the editor.
            if( Application.isPlaying )
            {
                //only initialize in scene
                if( soundPlayer != null )
                    soundPlayer.Initialize();
                MainUI.Instance.Show();

                // Reading LinkerGameGlobalManager.Instance creates the global manager when none
                // exists, so this call also ensures one is present.
                AssertGlobalManagerPresent();
                AssertMusicPlayerPresent();
            }

            #endregion

            //Save scene's hierarchy afterwards.
            base.Initialize();

            SortOwnedAreas();

            //dont load data if specified.
            if( !DontLoadData && Application.isPlaying )
            {
                sceneBuilder.Initialize();
                LoadLocalSaveData();
            }

            if( OnSceneInitialized != null )
                OnSceneInitialized();

            if( Application.isPlaying )
            {
                //log enter event
                if( logEnterEvent )
                    TownAnalyticsHelper.LogEnterArea( LocationTypeHelper.GetCurrentSceneName() );

                ItemDraggablePoolManager.Instance.RefreshItemSoundList();
            }

            initialized = true;
        }

        public override void ApplySaveData( SaveData data )
        {
            base.ApplySaveData( data );
        }

        public override SaveData GetSaveData()
        {
            return base.GetSaveData();
        }

        /// <summary>
        /// Tags the hierarchy root with the current location id as a string.
        /// </summary>
        public override HierarchyData GetHierarchyData()
        {
            string locationId = LocationTypeHelper.GetCurrentLocationId().ToString();
            return new HierarchyData( this, locationId );
        }

        /// <summary>
        /// Reads the current database with LoadData(false) and stores the orphans before returning
        /// them to the pool. It then releases the dragged items and fires OnScenePreparingSave.
        /// Finally it replaces this scene's data and the dock data, appends portal data and time
        /// state, and writes the database.
        /// </summary>
        public void SaveSceneData()
        {
            if( !initialized ) return;

            SaveDatabase saveDatabase = SaveDataManager.LoadData( false );
            SaveOrphanDataToDatabase( saveDatabase );
            CleanOrphanItems();
            //do not log it back to hierarchy after save.
            frontPlan.ReleaseAllDraggedItemDraggables();
            if( OnScenePreparingSave != null )
                OnScenePreparingSave();

            SaveSceneDataToDatabase( saveDatabase );
            SaveDockDataToDatabase( saveDatabase );
            SavePortalDataToDatabase( saveDatabase );
            SaveTimeStateToDatabase( saveDatabase );

            SaveDataManager.SaveData( saveDatabase );
        }

        public void SaveDefaultData()
        {

        }

        [Inspector( group = "Saving", rendererType = "ButtonRendererRed" )]
        public void SaveDefaultDockData()
        {
            // Edits the default database rather than the player's, and rewrites only its dock
            // section.
            SaveDatabase saveDatabase = SaveDataManager.LoadDefaultData(false);

            SaveDockDataToDatabase( saveDatabase );

            SaveDataManager.SaveDefaultData( saveDatabase );
        }

        /// <summary>
        /// Removes this location's previous entries first, so objects no longer in the scene do not
        /// linger. HierarchyHelper fills saveDatas while building the tree.
        /// </summary>
        void SaveSceneDataToDatabase( SaveDatabase database )
        {
            database.RemoveDataOfScene( LocationTypeHelper.GetCurrentLocationId() );

            List<SaveData> saveDatas = new List<SaveData>();
            HierarchyData sceneHierarchyData = HierarchyHelper.SaveHierarchy( this, ref saveDatas );

            database.SaveScene( sceneHierarchyData, saveDatas );
        }

        /// <summary>
        /// Same as SaveSceneDataToDatabase, except that each entry's DefaultLocationId is set to
        /// its current LocationId, so where an item sits now becomes its default home.
        /// </summary>
        void SaveSceneDefaultDataToDatabase( SaveDatabase database )
        {
            database.RemoveDataOfScene( LocationTypeHelper.GetCurrentLocationId() );

            List<SaveData> saveDatas = new List<SaveData>();
            HierarchyData sceneHierarchyData = HierarchyHelper.SaveHierarchy( this, ref saveDatas );

            foreach( SaveData data in saveDatas )
            {
                data.DefaultLocationId = data.LocationId;
            }

            database.SaveScene( sceneHierarchyData, saveDatas );
        }

        /// <summary>
        /// Clears all dock data first, so the dock is rewritten whole rather than merged.
        /// </summary>
        void SaveDockDataToDatabase( SaveDatabase database )
        {
            database.ClearDockData();

            List<SaveData> dockSaveDatas = new List<SaveData>();
            HierarchyData dockHierarchyData = HierarchyHelper.SaveHierarchy( animalDock, ref dockSaveDatas );

            database.SaveDock( dockHierarchyData, dockSaveDatas );
        }

        /// <summary>
        /// Must run before CleanOrphanItems, because the orphans' data is read while they are still
        /// outside the pool.
        /// </summary>
        void SaveOrphanDataToDatabase( SaveDatabase database )
        {
            foreach( ItemDraggable orphan in orphanItems )
            {
                database.AddOrphinData( orphan.GetSaveData() );
            }
        }

        /// <summary>
        /// Writes only when at least one portal was triggered. The list is not cleared here, so
        /// later saves in the same scene write it again.
        /// </summary>
        void SavePortalDataToDatabase( SaveDatabase database )
        {
            if( portalData.Count > 0 )
                database.AddPortalData( portalData );
        }

        void SaveTimeStateToDatabase( SaveDatabase database )
        {
            if( dayNightController != null )
                database.SaveTimeState( dayNightController.GetTimeState() );
        }

        /// <summary>
        /// Returns every draggable in activeItems to the pool and skips other item types.
        /// activeItems itself is left unchanged. Runs in play mode only.
        /// </summary>
        [Inspector( group = "Delete" )]
        public void CleanDynamicItems()
        {
            if( !Application.isPlaying ) return;

            foreach( ItemBase item in activeItems )
            {
                if( item is ItemDraggable )
                    ItemDraggablePoolManager.Instance.ReturnItem( ( ItemDraggable )item );
            }
        }

        [Inspector( group = "Loading" )]
        public void LoadDefaultData()
        {
        }

        /// <summary>
        /// UniqueIDGenerator is seeded from the database before the scene builder restores items,
        /// so ids start from the saved state.
        /// </summary>
        [Inspector( group = "Loading" )]
        void LoadLocalSaveData()
        {
            // Load according to hierarchy
            SaveDatabase saveDatabase = SaveDataManager.LoadData( false );
            UniqueIDGenerator.Initialize( saveDatabase );
            sceneBuilder.SetUpSceneFromDataBase( saveDatabase );
        }

        [Inspector( group = "Delete" )]
        public void DeleteLocalSaveData()
        {

        }

        #endregion

        #region Callbacks from other items.

        /// <summary>
        /// Duplicates are ignored. In play mode a newly added draggable gets the scene's drag plane
        /// and main camera and is registered with the front plan.
        /// </summary>
        public void NotifyItemActivated( ItemBase item )
        {
            if( !activeItems.Contains( item ) )
            {
                activeItems.Add( item );

                if( Application.isPlaying && item is ItemDraggable )
                {
                    ItemDraggable itemDraggable = ( ItemDraggable )item;
                    itemDraggable.SetDragPlane( dragPlane );
                    itemDraggable.SetDragCamera( cameraController.MainCamera );
                    frontPlan.RegisterItemDraggable( itemDraggable );
                }
            }
        }

        /// <summary>
        /// With returnimmidiately set and an item whose default location is this scene, the item
        /// goes straight back through SceneBuilder and is not listed. Otherwise it is added once to
        /// orphanItems. Example: an item from another location, dropped here with returnimmidiately
        /// true, is still listed as an orphan.
        /// </summary>
        public void NotifyOrphanItem( ItemDraggable orphan, bool returnimmidiately = false )
        {
            if( returnimmidiately && ( orphan.DefaultLocationID == LocationTypeHelper.GetCurrentLocationId() ) )
                sceneBuilder.ReturnOrphanToParent( orphan, true );
            else if( !orphanItems.Contains( orphan ) )
                orphanItems.Add( orphan );
        }

        public void NotifyCancelledOrphanItem( ItemDraggable orphan )
        {
            if( orphanItems.Contains( orphan ) )
                orphanItems.Remove( orphan );
        }

        /// <summary>
        /// Returns each orphan to the pool and empties the list, so the next save starts with none.
        /// </summary>
        void CleanOrphanItems()
        {
            foreach( ItemBase item in orphanItems )
            {
                if( item is ItemDraggable )
                    ItemDraggablePoolManager.Instance.ReturnItem( ( ItemDraggable )item );
            }
            orphanItems.Clear();
        }

        /// <summary>
        /// Keeps at most one entry per target animal. Find returns the struct default when nothing
        /// matches, and only then is the new data added.
        /// </summary>
        public void NotifyAnimalTriggeredPortal( ActionAreaDoorPortal.PortalData portalData )
        {
            ActionAreaDoorPortal.PortalData existData = this.portalData.Find( ( ActionAreaDoorPortal.PortalData pd ) =>
            {
                return pd.targetAnimal == portalData.targetAnimal;
            } );

            if(  existData.Equals( default( ActionAreaDoorPortal.PortalData ) ) )
               this.portalData.Add( portalData );
        }

        #endregion

        #region Uids

        /// <summary>
        /// Checks every child SaveableObjectStatic except this one. Invalid ids and repeated ids
        /// are logged and left out, and only the first holder of an id counts. The set of valid
        /// unique ids is then passed to uidHelper for the current location.
        /// </summary>
        [Inspector( group = "General" )]
        public void CleanUpStaticUids()
        {
            List<SaveableObjectStatic> saveableObjectsInScene = new List<SaveableObjectStatic>( GetComponentsInChildren<SaveableObjectStatic>() );
            saveableObjectsInScene.Remove( this );

            List<string> targetIds = new List<string>();
            string id = string.Empty;
            for( int i = 0; i <= saveableObjectsInScene.Count - 1; i++ )
            {
                id = saveableObjectsInScene[i].UniqueDataID;

                if( !uidHelper.IsUidValid( LocationTypeHelper.GetCurrentLocationId(), id ) )
                {
                    Debug.LogError( saveableObjectsInScene[i].gameObject.name + " has invalid unique id." );
                }
                else if( targetIds.Contains( id ) )
                {
                    Debug.LogError( "Id of " + saveableObjectsInScene[i].gameObject.name + " is not unique." );
                }
                else
                {
                    targetIds.Add( id );
                }
            }

            uidHelper.CleanUpUids( LocationTypeHelper.GetCurrentLocationId(), targetIds );
        }

        #endregion

        #region Assertion methods for initialize

        void AssertGlobalManagerPresent()
        {
            if( LinkerGameGlobalManager.Instance == null )
            {
                Debug.Log( "No global manager present..." );
            }
        }

        /// <summary>
        /// Builds a Resources path from the game name plus MusicPlayer and instantiates the
        /// prefab's IMusicPlayer. A missing prefab and a missing component log the same error.
        /// </summary>
        void AssertMusicPlayerPresent()
        {
            string musicPlayerPath = LinkerGameGlobalManager.GameName.ToString() + "MusicPlayer";

            GameObject go = ResourceManager.GetGameObject( musicPlayerPath );
            if( go != null )
            {
                IMusicPlayer musicPlayer = go.GetComponent<IMusicPlayer>();
                if( musicPlayer != null )
                {
                    musicPlayer.Instantiate();
                }
                else
                    Debug.LogError( "No MusicPlayer found inside Resources/" + musicPlayerPath + " !" );
            }
            else
                Debug.LogError( "No MusicPlayer found inside Resources/" + musicPlayerPath + " !" );
        }
        #endregion
    }

    /// <summary>
    /// String constants matching the group names used in the Inspector attributes above, such as
    /// Save data and General.
    /// </summary>
    public class LocalSceneManagerInspectorGroups
    {
        public const string Actions = "Actions";
        public const string Settings = "Settings";
        public const string Items = "Items";
        public const string Hierarchy = "Hierarchy";
        public const string SaveData = "Save data";
        public const string OtherSettings = "Other settings";

        public const string GeneralActions = "General";
        public const string SavingActions = "Saving";
        public const string LoadingActions = "Loading";
        public const string DeletingActions = "Delete";
    }
}
