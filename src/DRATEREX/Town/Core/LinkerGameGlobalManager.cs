/*
 * Acts as a lazily created singleton that survives scene loads and handles startup routing and app
 * focus changes. Initialize runs InitializeFlow. InitializeFlow sets quality and the draggable
 * pool, waits a frame, and stores the platform and season in static fields. LoadNextScene then
 * either loads the framework and the scene a portal asked for, or falls back to the DPStarter
 * scene. After a portal start, the first loader completion triggers a one-time update check, whose
 * dialog can lead through the parents lock to the app store. Losing focus saves the scene.
 * Regaining focus either reloads data for a portal target or reloads the scene when save data was
 * changed outside, and isReloadingSaveData makes the next HandleSwitchingScene skip its save.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using ZenvoRix;
using DPParentsLock;
using DRATEREX.Deploy.Platforms;
using DRATEREX.Deploy.Runtime;

namespace DRATEREX.Town.Core
{
    public class LinkerGameGlobalManager : MonoBehaviour
    {
        #region Static global variables
        /// <summary>
        /// Set only by CreateInstance, which the Instance getter calls on first access. If the
        /// GameObject is destroyed, Unity's overloaded null check makes the next access build a new
        /// one.
        /// </summary>
        private static LinkerGameGlobalManager instance;

        private const string DPSTARTER_SCENE_NAME = "DPStarter";

        /// <summary>
        /// Static so scene scripts can read them without the instance. Both are written in
        /// InitializeFlow before the next scene is loaded.
        /// </summary>
        public static PlatformType TargetPlatform;
        public static TownSeason CurrentSeason;

        public static Games GameName
        {
            get { return TownGameName.GameName; }
        }
        public static int MainSceneId
        {
            get { return TownGameName.MainSceneID; }
        }
        /// <summary>
        /// Integer division truncates, so any enum value from 200000 to 209999 yields 20.
        /// HasUsedPortal does the reverse by multiplying an index by 10000.
        /// </summary>
        public static int GameIndex
        {
            //Game index is sceneindex / 10000, i.e. 10, 20, 30
            get { return ( int )GameName / 10000; }
        }
        #endregion

        #region Instance, ctor.

        public static LinkerGameGlobalManager Instance
        {
            get
            {
                if( instance == null )
                    CreateInstance();

                return instance;
            }
        }
        /// <summary>
        /// The new GameObject is marked DontDestroyOnLoad, so the manager, its running coroutines
        /// and its event subscriptions persist across every scene change.
        /// </summary>
        private static void CreateInstance()
        {
            if( instance != null ) return;

            GameObject go = new GameObject( "GlobalManager" );
            instance = go.AddComponent<LinkerGameGlobalManager>();
            DontDestroyOnLoad( go );
        } 
        #endregion

        //================
        public TownDPFrameworkInitializer FrameworkInitializer
        {
            // Adds the initializer to the singleton's own GameObject on first use, so it shares
            // the manager's lifetime. It reads the static instance, so the singleton must already
            // exist.
            get
            {
                if( frameworkInitializer == null )
                    frameworkInitializer = instance.gameObject.AddComponent<TownDPFrameworkInitializer>();

                return frameworkInitializer; 
            }
        }

        #region Initialization.
        /// <summary>
        /// Coroutines run on this component, so it has to be called on the live singleton object.
        /// </summary>
        public void Initialize()
        {
            StartCoroutine( InitializeFlow() );
        }

        IEnumerator InitializeFlow()
        {
            QualityHelper.SelectQuality();
            ItemDraggablePoolManager.Instance.Initialize();

            yield return null;

            DetectTargetPlatform();
            GetCurrentSeason();//mall

            StartCoroutine( LoadNextScene() );
        }

        IEnumerator LoadNextScene()
        {
            int targetSceneID;
            // Read before the half-second wait, so the portal target is captured as the app
            // starts.
            bool fromPortal = HasUsedPortal( out targetSceneID );

            yield return new WaitForSeconds( 0.5f );

            // While isLoadingFramework is true, OnApplicationFocus ignores focus changes.
            // LoadTargetScene clears the flag once the framework callback fires.
            if( fromPortal )
            {
                // Init framework
                isLoadingFramework = true;
                // The target scene loads only inside this callback, after the framework has
                // finished loading. A target of 0 is turned into the main scene by LoadScene.
                FrameworkInitializer.LoadFramework( () => 
                {
                    LoadTargetScene( targetSceneID );
                } ); 
            }
            else
            {
                LoadDPStarter();
		    }
        }

        private void LoadTargetScene( int targetSceneID )
        {
            isLoadingFramework = false;

            LoadScene( targetSceneID, false ); 

            //Check for update after scene has loaded.
            TownLoader.OnLoaderCompleted += OnLoadingAnimationOutComplete;
        }

        /// <summary>
        /// Unsubscribes itself first, so the update check follows only the first loader completion
        /// after a portal start.
        /// </summary>
        private void OnLoadingAnimationOutComplete()
        {
            TownLoader.OnLoaderCompleted -= OnLoadingAnimationOutComplete;
            CheckUpdate();
        }

        /// <summary>
        /// Worked case: a targetSceneID of 0 is replaced by MainSceneId. The store UI is hidden
        /// before loading. With reloadData, the save database is re-read through LoadData(true)
        /// before the loader starts, so the new scene builds from fresh data.
        /// </summary>
        private void LoadScene( int targetSceneID, bool reloadData )
        {
            if( targetSceneID == 0 ) targetSceneID = MainSceneId;

            Debug.Log( "LinkerGameGlobalManager: load scene " + targetSceneID + ", " + ( reloadData ? " reload save data." : "." ) );

            TownGameSettings.Setup();

			IAPManager.Instance.HideStore();
			IAPManager.Instance.ToggleStoreButton( false );

			if( reloadData )
                SaveDataManager.LoadData( true );

            TownLoader.LoadSceneWithId( targetSceneID );
        }

		void LoadDPStarter()
        {
            SceneManager.LoadScene( DPSTARTER_SCENE_NAME );
        }

        /// <summary>
        /// Reloads save data between the start and end state markers, then sets isReloadingSaveData
        /// so the following HandleSwitchingScene does not save over the fresh data. SharedStreet
        /// sends the player to the main scene instead of reloading it. On the start scene nothing
        /// is reloaded, so the flag stays set until the next scene switch.
        /// </summary>
        void ReloadCurrentScene()
        {
            SaveDataManager.SaveDataModifier( SaveDataManager.SaveDataStartState );
            SaveDataManager.LoadData( true );
            SaveDataManager.SaveDataModifier( SaveDataManager.SaveDataEndState ); 
            isReloadingSaveData = true;

            //Do not reload if start scene
            if( TownLoader.CurrentSceneName != "start" )
            {
                Debug.Log( "LinkerGameGlobalManager: Data modified from other game, reloading scene." );

                //Load main scene
                if( TownLoader.CurrentSceneName == "SharedStreet" )
                    TownLoader.LoadSceneWithId( MainSceneId );
                else
                    TownLoader.ReloadCurrentScene();
            }
        }

        /// <summary>
        /// Clears only the colour buffer, to white, after every level load, and leaves depth
        /// untouched.
        /// </summary>
        void OnLevelWasLoaded( int level )
        {
            //#Important: add this to prevent black screen, smth caused by framework
            GL.Clear( false, true, Color.white );
        }
        #endregion

        #region UnityCallbacks

        /// <summary>
        /// Does nothing while the framework loads. Losing focus saves the scene state, and
        /// regaining it starts DelayCheckGameResume.
        /// </summary>
        void OnApplicationFocus( bool focus )
        {
            if( isLoadingFramework ) return;

            if( !focus ) //Just out
                TrySaveGameState();
            else         //Just In
                StartCoroutine( DelayCheckGameResume() );
        }

        /// <summary>
        /// The item log is reset before the final save attempt on quit.
        /// </summary>
        void OnApplicationQuit()
        {
            ResetItemsLog();
            TrySaveGameState();
        }

        /// <summary>
        /// Blocks input, waits 0.1 s so a parents-lock dialog can appear, and re-enables input only
        /// if none is shown. A pending portal request then reloads data and loads its target.
        /// Otherwise, if the data was changed outside, the scene reloads either at once or after
        /// waiting for the save to finish.
        /// </summary>
        IEnumerator DelayCheckGameResume()
        {
            ToggleInput( false );

            yield return new WaitForSeconds( 0.1f ); //wait for parent lock.

            //the second manager may require parent lock
            //make sure the input is hibited before the player clicked the parent lock.
            if( !parentLockShown )
                ToggleInput( true );

            //portal open
            int targetSceneID;
            bool fromPortal = HasUsedPortal( out targetSceneID ); 
            if( fromPortal )
            {
                ResetItemsLog();
                // Set before LoadScene, so the scene switch it causes skips saving the outgoing
                // scene over the reloaded data.
                isReloadingSaveData = true;
                LoadScene( targetSceneID, true );
            }
            else
            {
                //No manager left open, reload scene.
                if( SaveDataManager.IsDataModifiedOutside() )
                {
                    WaitForSeconds delayTime = new WaitForSeconds( 0.1f );

                    bool hasSaved = SaveDataManager.IsFinishSaveData();

                    // The start scene needs no wait, because ReloadCurrentScene only reloads data
                    // there and does not reload the scene.
                    if( hasSaved || TownLoader.CurrentSceneName == "start" )
                    {
                        ResetItemsLog();
                        ReloadCurrentScene();
                    }
                    else
                    {
                        float loadTime = 0f;
                        // The loader starts reloading now but stays paused, so the scene change
                        // waits until saving completes or times out.
                        TownLoader.PauseLoadWhiteScene();
                        TownLoader.ReloadCurrentScene();

                        // Polls every 0.1 s. loadTime passes 5 after roughly 50 polls, so the wait
                        // ends within about five seconds even if the save never reports finished.
                        // It then resumes the paused loader and reloads.
                        while( !hasSaved )
                        {
                            yield return delayTime;
                            loadTime += 0.1f;
                            hasSaved = SaveDataManager.IsFinishSaveData() || loadTime > 5f;

                            if( hasSaved )
                            {
                                ResetItemsLog();
                                TownLoader.ResumeLoadWhiteScene();
                                ReloadCurrentScene();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies the portal's game index by 10000 to get a Games value, the inverse of
        /// GameIndex; for example, 20 becomes 200000. Analytics are logged only when Games defines
        /// that value. The return value comes from HasPortal alone.
        /// </summary>
        bool HasUsedPortal( out int targetSceneID )
        {
            int gameIndex;
            bool fromPortal = DPApplicationLinkerManager.HasPortal( out gameIndex, out targetSceneID );

            gameIndex *= 10000;
            Debug.Log( "LInkerGameGlobalManager: portal game index is " + gameIndex );
            if( Enum.IsDefined( typeof( Games ), gameIndex ) )
            {
                Games game = (Games)gameIndex;
                Debug.Log( "LInkerGameGlobalManager: portal game name is " + game.ToString() );

                TownAnalyticsHelper.LogOpenFromPortal( game.ToString() );
            }
            return fromPortal;
        }

        /// <summary>
        /// Consumes isReloadingSaveData once, so the first switch after a reload skips saving.
        /// Otherwise the outgoing scene's data is saved before its draggables are returned to the
        /// pool.
        /// </summary>
        public void HandleSwitchingScene( string oldScene, string newScene )
        {
            if( isReloadingSaveData ) { isReloadingSaveData = false; return; }

            LocalSceneManager localSceneManager = FindObjectOfType<LocalSceneManager>();
            if( localSceneManager != null )
            {
                localSceneManager.SaveSceneData();

                localSceneManager.CleanDynamicItems();
            }
        }
        #endregion

        #region Try Saving state

        /// <summary>
        /// Skips saving while a load is running, when no LocalSceneManager exists, or in sandbox
        /// mode. Otherwise it wraps SaveSceneData in the same start and end state markers that
        /// ReloadCurrentScene uses.
        /// </summary>
        void TrySaveGameState()
        {
            LocalSceneManager localSceneManager = FindObjectOfType<LocalSceneManager>();
            if( !TownLoader.IsLoading() && localSceneManager != null && !localSceneManager.SandBoxMode )
            {
                SaveDataManager.SaveDataModifier( SaveDataManager.SaveDataStartState );
                localSceneManager.SaveSceneData();
                SaveDataManager.SaveDataModifier( SaveDataManager.SaveDataEndState );
            }
        }

        static void ResetItemsLog()
        {
            TownAnalyticsHelper.ResetItemsLog();
        }
        #endregion

        #region Check Season.
        /// <summary>
        /// A readable remote setting wins. If it cannot be read, the season last stored in save
        /// data is used.
        /// </summary>
        void GetCurrentSeason()
        {
            TownSeason targetSeason = TownSeason.Normal;
            //try get remote request
            if( RemoteSettingsHelper.TryGetTownSeason( out targetSeason ) )
                CurrentSeason = targetSeason;
            else //If not succeeded, load latest season in save data.
                CurrentSeason = SaveDataManager.LoadData( false ).CurrentSeason;

            Debug.Log( "LinkerGameGlobalManager: current season is " + CurrentSeason );
        }

        #endregion

        #region Update message
        /// <summary>
        /// Compares exact runtime types, so a platform matching none of these leaves TargetPlatform
        /// at its previous value, which is the enum default on first run.
        /// </summary>
        void DetectTargetPlatform()
        {
            IPlatform platform = BuildChecker.GetPlatform();

            if( platform.GetType() == typeof( IOS ) )
                TargetPlatform = PlatformType.IOS;
            else if( platform.GetType() == typeof( Google ) )
                TargetPlatform = PlatformType.GOOGLE;
            else if( platform.GetType() == typeof( Amazon ) )
                TargetPlatform = PlatformType.AMAZON;
            else if( platform.GetType() == typeof( Huawei ) )
                TargetPlatform = PlatformType.HUAWEI;
        }

        /// <summary>
        /// Does nothing while a load is running, so input changes requested mid-load are dropped.
        /// </summary>
        void ToggleInput( bool enable )
        {
            if( !TownLoader.IsLoading() )
                TownGameSettings.ToggleInput( enable );
        }

        /// <summary>Check update.</summary>
        public void CheckUpdate()
        {
            // shouldCheckUpdate is cleared before the check, so it runs at most once for this
            // manager's lifetime. Input is blocked only when a dialog appears, and
            // OnUpdateMessageClosed later restores it.
            if( shouldCheckUpdate )
            {
                shouldCheckUpdate = false;

                // Check update
                // 1. 抓取並檢查版本號
                // 2. 如果有更新則顯示更新訊息
                bool showDialog = UpdateChecker.CheckForUpdate( OnUpdateMessageClosed );
                if( showDialog )
                    ToggleInput( false );
            }
        }

        private bool shouldCheckUpdate = true;

        /// <summary>
        /// Accepting shows the parents lock and sets parentLockShown, which keeps
        /// DelayCheckGameResume from re-enabling input meanwhile. Declining restores input at once.
        /// </summary>
        void OnUpdateMessageClosed( bool accepted )
        {
            if( accepted )
            {
                parentLockShown = true;
                DPParentsLockManager.Show( TryOpenStore, false, false );
            }
            else
                ToggleInput( true );
        }

        /// <summary>
        /// Clears parentLockShown and restores input whatever the answer. The store opens only if
        /// the remote settings return a link for this game and platform.
        /// </summary>
        void TryOpenStore( bool yes )
        {
            parentLockShown = false;
            ToggleInput( true );

            if( yes )
            {
                string appStoreLink = string.Empty;
                bool hasLink = RemoteSettingsHelper.TryGetAppStoreLink( GameName, TargetPlatform, out appStoreLink );

                Debug.Log( "LinkerGameGlobalManager: Trying to get remote store link for game " + GameName + ", received : " + appStoreLink );
                if( hasLink )
                    DPApplicationLinkerManager.TryOpenAppstore( appStoreLink );
            }
        }

        #endregion

        #region Private fields.

        TownDPFrameworkInitializer frameworkInitializer;
        /// <summary>
        /// True from the start of the framework load until LoadTargetScene runs.
        /// </summary>
        bool isLoadingFramework = false;
        /// <summary>
        /// A one-shot flag that HandleSwitchingScene reads and clears.
        /// </summary>
        bool isReloadingSaveData = false;

        bool parentLockShown = false; 
        #endregion
    }
}
