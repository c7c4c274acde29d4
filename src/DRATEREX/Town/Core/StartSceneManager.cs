/*
 * Drives the start scene. Awake applies frame-rate and loading settings, chooses a crosspromotion
 * helper, wires the play button, sound, logo and animator, then asks the framework to load. Only
 * when that load calls back does it set up the helper and game settings, activate the "start"
 * scene, and either play the intro (first time in this process) or show the final screen at once.
 * Pressing play hides the overlays, animates the button out and then loads the main scene, and
 * Escape quits when nothing else is on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Base;
using ZenvoRix;
using DRATEREX.Base.TestMode;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Main class for StartScene, responsible for showing start scene controls
    /// after framework is downloaded in case it's not present on device.
    /// </summary>
    public class StartSceneManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so it survives scene reloads: only the first StartGame in the process plays the
        /// intro, and later visits show the end state immediately.
        /// </summary>
        private static bool isFirstRun = true;
        
        private enum CPHelperType
        {
            CP2,
            CPDeluxe
        }
        
        [Tooltip("Recently this is for iOS only.")]
        [SerializeField]
        private CPHelperType cpHelperType;
        
        [SerializeField]
        private StartScenePlayButton playButton;
        [SerializeField]
        private StartSceneSoundHelper soundHelper;
        [SerializeField]
        private StartSceneLogoLocalizator logoLocalizator;
        [SerializeField]
        private StartSceneGlobalAnimator globalAnimator;
        [SerializeField]
        private DPRaycastReceiver globalReceiver;

        /// <summary>
        /// Null until InitializeCPHelper runs, hence the check in OnDestroy.
        /// </summary>
        private ITownCPHelper cpHelper;
        
        protected virtual void Awake()
        {
            PreInitialize();
        }

        /// <summary>
        /// Removes handlers from singletons that outlive this scene; removing one that was never
        /// added is harmless.
        /// </summary>
        private void OnDestroy()
        {
            if (cpHelper != null)
            {
                cpHelper.ChangeAction(CrosspromotionAction.Hide);
            }
            IAPManager.Instance.OnStoreToggled -= OnIAPShopToggled;
            DPBaseTestMode.Instance.OnTestModeToggled -= HandleOnEnableTestMode;
        }

        private void PreInitialize()
        {
            Application.backgroundLoadingPriority = ThreadPriority.Low;
            Application.targetFrameRate = 60;

            if (Application.isEditor)
                Application.runInBackground = false;
            InitializeCPHelper();
            Initialize();
            // The helper and UI must exist before this call, since the callback uses cpHelper and
            // may reach the play button.
            LinkerGameGlobalManager.Instance.FrameworkInitializer.LoadFramework(OnDpFrameworkInitialized);
        }

        private void InitializeCPHelper()
        {
            // The cast gives both branches of the conditional a common type.
            cpHelper = cpHelperType == CPHelperType.CPDeluxe ? (ITownCPHelper)new CPDeluxeHelper() : new StartSceneCrosspromotionHelper();
        }
        
        private void OnDpFrameworkInitialized()
        {
            LinkerGameGlobalManager.Instance.CheckUpdate();
            cpHelper.Setup();
            SetupGameSettings();
            StartGame();
        }

        private void Initialize()
        {
            InitializePlayButton();
            soundHelper.Initialize();
            logoLocalizator.Initialize();
            globalAnimator.Initialize();
        }

        private void AssertMusicPlayerPresent()
        {
            // Looks up a resource named after the game. A missing object or a missing IMusicPlayer
            // component is only logged, not thrown.
            var objectId = LinkerGameGlobalManager.GameName + "MusicPlayer";
            var musicPlayerObject = ResourceManager.GetGameObject(objectId);
            if (musicPlayerObject != null)
            {
                var musicPlayer = musicPlayerObject.GetComponent<IMusicPlayer>();
                if (musicPlayer != null)
                {
                    musicPlayer.Instantiate();
                    return;
                }
            }

            Debug.LogError("No MusicPlayer found inside Resources/" + objectId + " !");
        }

        private void SetupGameSettings()
        {
            TownGameSettings.Setup();
            DPBaseTestMode.Instance.OnTestModeToggled += HandleOnEnableTestMode;
        }

        private void InitializePlayButton()
        {
            playButton.Initialize();
            // Removing before adding keeps exactly one subscription even if this runs more than
            // once; the same pattern is used for the other handlers below.
            playButton.OnButtonTouched -= HandleOnPlayButtonTouched;
            playButton.OnButtonTouched += HandleOnPlayButtonTouched;
        }

        private void InitializeFirstRunEver()
        {
            // On the first run ever the flag is cleared and no global touch handler is added, so
            // the intro cannot be skipped. Later runs can skip it by touching anywhere.
            if (TownPlayerPrefsHelper.Instance.firstRunEver)
            {
                TownPlayerPrefsHelper.Instance.SaveFirstRunEver(false);
            }
            else
            {
                globalReceiver.OnTouch -= HandleOnTouchGlobalReceiver;
                globalReceiver.OnTouch += HandleOnTouchGlobalReceiver;
            }
        }

        private void StartGame()
        {
            SetStartSceneActive();

            if (isFirstRun)
            {
                isFirstRun = false;
                QualityHelper.SelectQuality();
                PlayStartAnimation();
            }
            else
            {
                // Both branches show the final screen; when a TownLoader load is in progress, it
                // is resumed as well.
                if (TownLoader.IsLoading())
                {
                    ShowStartScreenImmediately();
                    TownLoader.Resume();
                }
                else
                {
                    ShowStartScreenImmediately();
                }
            }
            AssertMusicPlayerPresent();
        }

        private void PlayStartAnimation()
        {
            InitializeFirstRunEver();
            AnimateInCutsceneAndControls();
        }

        /// <summary>
        /// Mirrors AnimateInControls without animation: the crosspromotion gets Show instead of
        /// AnimateIn, and the animator jumps to its final state.
        /// </summary>
        private void ShowStartScreenImmediately()
        {
            playButton.EnableButton();
            
            cpHelper.ChangeAction(CrosspromotionAction.Show);
            globalAnimator.ShowFinalAnimationImmediately();
            
            IAPManager.Instance.ToggleStoreButton(true);
            IAPManager.Instance.OnStoreToggled -= OnIAPShopToggled;
            IAPManager.Instance.OnStoreToggled += OnIAPShopToggled;
            
            ShowMainUI();
        }

        private void SetStartSceneActive()
        {
            var scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName("start");
            UnityEngine.SceneManagement.SceneManager.SetActiveScene(scene);
        }

        private void ShowMainUI()
        {
            MainUI.Instance.Show();
        }

        #region Event Handlers

        private void HandleOnTouchGlobalReceiver(DPRaycastHit touch)
        {
            // Once the animator accepts the skip, both the touch handler and AnimateInControls are
            // unsubscribed, because the skip callbacks now bring in the overlay and enable the
            // button.
            if (CheckFrameworkIsOffScreen() &&
                globalAnimator.TrySkipAnimation(HandleOnAnimationSkippingInProgress, HandleOnAnimationSkipped))
            {
                globalReceiver.OnTouch -= HandleOnTouchGlobalReceiver;
                globalAnimator.OnAnimationComplete -= AnimateInControls;
            }
        }

        private void HandleOnPlayButtonTouched()
        {
            // The loading check keeps a second touch from starting another scene load.
            if (CheckFrameworkIsOffScreen() && !TownLoader.IsLoading())
            {
                soundHelper.SoundPlayer.Play(StartSceneGlobalValues.SoundPlayButton);
                
                MainUI.Instance.Hide();
                
                IAPManager.Instance.ToggleStoreButton(false);
                
                cpHelper.ChangeAction(CrosspromotionAction.AnimatedOut);
                
                playButton.DisableButton();
                // The button stays disabled during the out-animation, and LoadMainScene runs as
                // its completion callback.
                globalAnimator.AnimateOutPlayButton(LoadMainScene);
            }
        }

        /// <summary>
        /// Virtual so a subclass can load something else after the play button animation.
        /// </summary>
        protected virtual void LoadMainScene()
        {
            TownLoader.LoadSceneWithId(LinkerGameGlobalManager.MainSceneId);
        }

        private void OnIAPShopToggled(bool enabled)
        {
            // Only opening the store is logged to analytics.
            if (enabled)
            {
                SendTapIAPFlurryEvent();
            }
        }

        private void SendTapIAPFlurryEvent()
        {
            Dictionary<string, string> flurryParams = new Dictionary<string, string>();
            flurryParams.Add("Pressed button", "Splash_cart");
            Prime31.FlurryAnalytics.logEvent("TapIAPButton", flurryParams, false);
        }

        private void AnimateInCutsceneAndControls()
        {
            globalAnimator.OnAnimationComplete -= AnimateInControls;
            globalAnimator.OnAnimationComplete += AnimateInControls;
            globalAnimator.StartAnimation();
        }

        private void AnimateInControls()
        {
            playButton.EnableButton();
            AnimateInOverlay();
        }

        private void AnimateInOverlay()
        {
            cpHelper.ChangeAction(CrosspromotionAction.AnimateIn);

            IAPManager.Instance.ToggleStoreButton(true);
            IAPManager.Instance.OnStoreToggled -= OnIAPShopToggled;
            IAPManager.Instance.OnStoreToggled += OnIAPShopToggled;

            ShowMainUI();
        }

        private void HandleOnEnableTestMode(bool enabled)
        {
            if (enabled && QATestUIController.Instance != null)
            {
                Debug.Log("Enabled QA testmode.");
            }
        }

        /// <summary>
        /// The skip is split in two steps: the overlay animates in while skipping, and the button
        /// is enabled when skipping finishes.
        /// </summary>
        private void HandleOnAnimationSkippingInProgress()
        {
            AnimateInOverlay();
        }
        private void HandleOnAnimationSkipped()
        {
            playButton.EnableButton();
        }
        #endregion

        private bool CheckFrameworkIsOffScreen()
        {
            // True only when neither the parents lock nor the DPBase framework UI is showing.
            return !DPParentsLock.DPParentsLockManager.IsActiveAndVisible && !DPBase.IsOnScreen;
        }

        private void Update()
        {
            // On Android the back button arrives as Escape. The app quits only when no load,
            // framework screen, IAP window or parents lock is active.
            if (Input.GetKeyDown(KeyCode.Escape) &&
                !TownLoader.IsLoading() &&
                !DPBase.IsOnScreen &&
                !IAPManager.Instance.IsIAPWindowToggled &&
                !DPParentsLock.DPParentsLockManager.IsActiveAndVisible)
            {
                Application.Quit();
            }
        }
    }
}
