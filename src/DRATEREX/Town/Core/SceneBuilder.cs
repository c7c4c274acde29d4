/*
 * Rebuilds a scene's saved state. Initialize caches the default database and maps the scene's
 * default hierarchy. SetUpSceneFromDataBase then walks the saved hierarchy to place static areas
 * and pooled items, restores the dock, returns orphans whose default location is this scene, and
 * sets the time of day. ReturnOrphanToParent follows the default map from the scene down to an
 * item's default area and also serves LocalSceneManager when an orphan returns at once. Initialize
 * must run before ReturnOrphanToParent, which needs the cached map and defaults.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SceneBuilder : MonoBehaviour, IInitializeable
    {
        #region Private fields
        [SerializeField] AnimalDock animalDock;
        [SerializeField] DayNightController dayNightController;

        /// <summary>
        /// Fetched in Initialize, or lazily in SetUpSceneFromDataBase if that runs first.
        /// </summary>
        LocalSceneManager localSceneManager;
        /// <summary>
        /// Default database, read once. It supplies the default positions and data for returning
        /// orphans.
        /// </summary>
        SaveDatabase defaultDataCache;
        /// <summary>
        /// Built from the current location's default hierarchy. It maps an item id to the chain of
        /// nodes leading to its default area.
        /// </summary>
        DataMap sceneDefaultDataMap;
        #endregion

        #region Initialization and transform

        public void Initialize()
        {
            localSceneManager = LocalSceneManager.Instance;
            defaultDataCache = SaveDataManager.LoadDefaultData(false);

            InitializeDataMap();
        }

        void InitializeDataMap()
        {
            HierarchyData sceneDefaultHierarchy = defaultDataCache.GetSceneHierarchyData( LocationTypeHelper.GetCurrentLocationId() );
            sceneDefaultDataMap = DefaultDataMapper.GetDataMapFromHierarchy( sceneDefaultHierarchy );
        }

        /// <summary>
        /// Static areas are restored only if a hierarchy is saved for the current location. The
        /// dock, orphans and time state are restored only in play mode.
        /// </summary>
        public void SetUpSceneFromDataBase( SaveDatabase database )
        {
            if( localSceneManager == null )
                localSceneManager = LocalSceneManager.Instance;

            #region Build hierarchy for static areas
            int curSceneId = LocationTypeHelper.GetCurrentLocationId();
            Dictionary<string, SaveData> sceneItemData = database.GetSceneItemData( curSceneId );
            HierarchyData sceneHierarchyData = database.GetSceneHierarchyData( curSceneId );

            if( sceneHierarchyData != null )
            {
                SetUpHierarchy( localSceneManager, sceneHierarchyData, sceneItemData );
            }
            #endregion

            #region Build hierarchy for dock animal.
            if( Application.isPlaying ) //only initialize in scene
            {
                #region Init Dock
                Dictionary<string, SaveData> dockItemData = database.GetDockItemData();

                // The dock's own save data is applied only if present. Its child hierarchy is
                // rebuilt from GetDockData regardless.
                if( dockItemData != null && dockItemData.ContainsKey( animalDock.UniqueDataID ) )
                {
                    animalDock.ApplySaveData( dockItemData[animalDock.UniqueDataID] );
                }

                // These initial values are replaced by the out call.
                Dictionary<string,SaveData> dockSaveData = new Dictionary<string, SaveData>();
                HierarchyData dockHierarchyData = new HierarchyData();

                database.GetDockData( out dockSaveData, out dockHierarchyData, curSceneId );

                SetUpHierarchy( animalDock, dockHierarchyData, dockSaveData );
                #endregion

                #region Init orphan item
                // Only orphans that were actually placed are removed from the database, after
                // SetUpOrphanItems has finished enumerating them. The rest stay for a later load.
                List<SaveData> processOrphanList = SetUpOrphanItems( database );

                processOrphanList.ForEach( ( orphan ) =>
                {
                    database.RemoveOrphinData( orphan );
                } );
                #endregion

                #region Time State
                if( dayNightController )
                {
                    dayNightController.SetTimeState( database.GetCurrentTimeState() );
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Reads the orphans filed under the current game's name and handles only those whose
        /// default location is this scene. Each gets a fresh pooled item, its saved data and a
        /// return to its default parent. Wearables keep their saved state, while others are reset
        /// to defaults. Items the pool cannot supply are skipped and stay in the database.
        /// </summary>
        List<SaveData> SetUpOrphanItems( SaveDatabase database )
        {
            List<SaveData> processedOrphanItems = new List<SaveData>();

            Dictionary<string, SaveData> orphanItems = null;

            if( database.OrphanItems.TryGetValue( LinkerGameGlobalManager.GameName.ToString(), out orphanItems ) )
            {
                foreach( SaveData orphan in orphanItems.Values )
                {
                    if( orphan.DefaultLocationId == LocationTypeHelper.GetCurrentLocationId() )
                    {
                        ItemDraggable item = ItemDraggablePoolManager.Instance.GetItem( ( orphan as ItemSaveData ).ItemId );

                        if( item == null )
                            continue;

                        item.Initialize();
                        item.ApplySaveData( orphan );

                        bool returnToDefaultState = !( item is ItemWearable ); //wearables return as their saved state
                        bool processed = ReturnOrphanToParent( item, returnToDefaultState );

                        if( processed )
                            processedOrphanItems.Add( orphan );
                    }
                }
            }

            return processedOrphanItems;
        }

        /// <summary>
        /// Each child entry pairs a hierarchy node with an area index into
        /// parent.GetSaveableAreas(). Static ids name objects already in that area, and their data
        /// is applied only if they are marked for saving. Other ids are taken from the pool,
        /// activated and placed by forcing the area's action at the saved position. The method then
        /// recurses into the object it found.
        /// </summary>
        void SetUpHierarchy( SaveableObject parent, HierarchyData hierarchydata, Dictionary<string, SaveData> itemDatabase )
        {
            if( hierarchydata.children != null )
            {
                List<ActionAreaAttach> parentAreas = parent.GetSaveableAreas();

                foreach( KeyValuePair<HierarchyData, int> child in hierarchydata.children )
                {
                    string dataId = child.Key.dataId;
                    SaveableObject childObject = null;
                    //static id: need no instantiate.
                    if( SaveDataHelper.IsStaticID( dataId ) )
                    {
                        childObject = parentAreas[child.Value].GetPossessedObjectWithID( dataId );
                        // A null lookup passes through the cast, and the check below then skips
                        // this node and its whole subtree.
                        SaveableObjectStatic staticSaveableObject = ( SaveableObjectStatic )childObject;

                        if( staticSaveableObject == null ) //this static data might have been cleared due to a change in static id in the scene. Should probably refresh the default data.
                        {
                            Debug.LogError( "SceneBuilder: Could not find static area with ID : " + dataId + ", ignoring savedata of this area." );
                            continue;
                        }

                        if( staticSaveableObject.MarkedForSaving() )
                        {
                            // Assumes a saved entry exists for every static object marked for
                            // saving. A missing key throws KeyNotFoundException.
                            SaveData staticItem = itemDatabase[dataId];
                            childObject.ApplySaveData( staticItem );
                        }
                    }
                    //dynamic, need instantiate
                    else if( itemDatabase.ContainsKey( dataId ) )
                    {
                        ItemSaveData dynamicSaveData = itemDatabase[dataId] as ItemSaveData;
                        childObject = ItemDraggablePoolManager.Instance.GetItem( dynamicSaveData.ItemId );

                        if( childObject != null )
                        {
                            childObject.gameObject.SetActive( true );
                            childObject.Initialize();
                            childObject.ToggleObject( ObjectState.Active , true  );

                            childObject.ApplySaveData( dynamicSaveData );

                            //use local position instead if any
                            Vector3 targetPos = dynamicSaveData.Position.position;
                            // Worked case: an item saved with a local offset under parent P and
                            // rebuilt under P is placed at P.TransformPoint of that offset, so it
                            // follows P if P moved. Under any other parent, the world position is
                            // used.
                            if( dynamicSaveData.LocalPosition != null && parent.UniqueDataID == dynamicSaveData.LocalPosition.parentId )
                            {
                                targetPos = parent.transform.TransformPoint( dynamicSaveData.LocalPosition.localPosition );
                            }

                            // Placement is 2D: casting to Vector2 drops z.
                            parentAreas[child.Value].ForceTriggerAction( ( ItemDraggable )childObject, ( Vector2 )targetPos );
                        }
                        else
                        {
                            Debug.LogError( "SceneBuilder: item " + dynamicSaveData.ItemId + " can be found" );
                        }
                    }

                    // A dynamic id with no saved entry leaves childObject null and ends here with
                    // an error, so its subtree is skipped.
                    if( childObject != null )
                    {
                        SetUpHierarchy( childObject, child.Key, itemDatabase );
                    }
                    else
                    {
                        Debug.LogError( "SceneBuilder : unable to find scene-area with ID : " + dataId + ", probably due to a change in static id in the scene. Please re-save default data or remove hierarchydata with this id from the defaultdata." );
                    }
                }
            }
            else
            {
                Debug.Log( "This hierarchy is empty, ID : " + hierarchydata.dataId );
            }
        }

        /// <summary>
        /// The first map node picks an area of the scene manager, and each later node names an
        /// object in the previous area and one of its areas. A missing object stops the walk early.
        /// The orphan is then activated, optionally reset to its default data, and offered to the
        /// collected areas at its default position until one accepts. Returns false when the map
        /// has no entry or no area accepts.
        /// </summary>
        public bool ReturnOrphanToParent( ItemDraggable orphan, bool toDefaultState = true )
        {
            bool localProcessed = false;

            #region move to default item pos under the scene
            List<DataMap.DataMapNode> targetDataMapList = sceneDefaultDataMap.Get( orphan.UniqueDataID );

            if( targetDataMapList != null )
            {
                SaveableObject curParent = localSceneManager;
                List<ActionAreaAttach> targetParentItemAreaList = new List<ActionAreaAttach>();
                targetParentItemAreaList.Add( curParent.GetSaveableAreas()[targetDataMapList[0].objectAreaId] );

                for( int index = 1; index < targetDataMapList.Count; ++index )
                {
                    //Find area 
                    ActionAreaAttach aa = targetParentItemAreaList[targetParentItemAreaList.Count - 1];

                    //Find object
                    curParent = aa.GetPossessedObjectWithID( targetDataMapList[index].objectId );

                    if( curParent != null )
                    {
                        targetParentItemAreaList.Add( curParent.GetSaveableAreas()[targetDataMapList[index].objectAreaId] );
                    }
                    else
                    {
                        break;
                    }
                }

                if( targetParentItemAreaList.Count > 0 )
                {
                    //restore back to parent's save data
                    Dictionary<string, SaveData> scenedatabase = defaultDataCache.GetSceneItemData( LocationTypeHelper.GetCurrentLocationId() );
                    // The default database must hold an entry for the orphan's id. Its position is
                    // used whether or not the state is reset.
                    Vector3 defaultPos = ( scenedatabase[orphan.UniqueDataID] as ItemSaveData ).Position.position;

                    //pre-active this object
                    orphan.gameObject.SetActive( true );
                    orphan.ToggleObject( ObjectState.Active , true );
                    if( toDefaultState )
                    {
                        //make sure it reset
                        orphan.ResetData();
                        orphan.ApplySaveData( scenedatabase[orphan.UniqueDataID] );
                    }

                    // Deepest area first: for areas collected as [scene, shelf, box], the box is
                    // tried, then the shelf, then the scene.
                    for( int index = targetParentItemAreaList.Count - 1; index >= 0; --index )
                    {
                        if( targetParentItemAreaList[index].ForceTriggerAction( orphan, ( Vector2 )defaultPos ) )
                        {
                            localProcessed = true;
                            break;
                        }
                    }
                }
            }
            #endregion

            return localProcessed;
        }
        #endregion
    }
}
