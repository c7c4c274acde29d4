/*
 * Keeps static sound, music and test-mode flags in step with the shared settings and test-mode
 * services. Setup must run once before the flags mean anything. It subscribes to settings changes
 * and test-mode toggles, copies the current values and mutes the sound player to match. It also
 * registers a console listener that switches input off while the console shows. Later settings
 * events route through OnSettingsDataChangedWithType to the matching update method.
 */
using UnityEngine;
using UnityEngine.Events;

using DRATEREX.Base;
using DRATEREX.Base.DPConsole;
using DRATEREX.Base.GameSettings;
using DRATEREX.Base.IAP;
using DRATEREX.Base.TestMode;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Handles the game settings:
    /// - Testmode
    /// </summary>
    public class TownGameSettings
    {
        private static TownConsoleListener consoleListener;

        /// <summary>
        /// Both start true, so audio counts as enabled until Setup reads the stored settings.
        /// </summary>
        private static bool isSoundEnabled = true;
        private static bool isMusicEnabled = true;

        /// <summary>
        /// Set on the first Setup call and never cleared; it stops a second subscription and is
        /// also what DPBaseLaunched reports.
        /// </summary>
        private static bool setup;

        /// <summary>
        /// Determines whether DPBase launched
        /// </summary>
        /// <value><c>true</c> if DPBase has launched; otherwise, <c>false</c>.</value>
        public static bool DPBaseLaunched
        {
            get { return setup; }
        }

        private static  bool isTestMode;
        public static bool IsTestMode
        {
            get { return isTestMode; }
            private set { isTestMode = value; }
        }

        public static bool IsSoundEnabled
        {
            get
            {
                return isSoundEnabled;
            }

            private set
            {
                isSoundEnabled = value;
            }
        }

        public static bool IsMusicEnabled
        {
            get
            {
                return isMusicEnabled;
            }

            private set
            {
                isMusicEnabled = value;
            }
        }

        /// <summary>
        /// Categories are locked by default - replace with special item deal button
        /// </summary>
		public static bool EnableAnimalCategoryButton = false;

        /// <summary>
        /// Setup the game settings or starts listening to GameSettings events.
        /// </summary>
        public static void Setup()
        {
            if (setup)
            {
                return;
            }

            // Set before any subscription, so any later call, including one made during Setup
            // itself, returns early.
            setup = true;

            // listen to the general changes
            GameSettingsController.OnSettingsDataChangedWithType += OnSettingsDataChangedWithType;

            // set current gamesttings
            UpdateSound();
            UpdateMusic();

            // setup the test mode
            DPBaseTestMode.Instance.OnTestModeToggled += UpdateTestMode;
            // Applying the current state directly means the flag is correct even before any toggle
            // event arrives.
            UpdateTestMode(DPBaseTestMode.Instance.IsEnabled);

            //Set console listener
            consoleListener = new TownConsoleListener();
            DPConsole.RegisterListener(consoleListener);
        }

		/// <summary>
        /// Toggles the sound setting.
        /// </summary>
        /// <param name="on">On/Off sound setting.</param>
		public static void ToggleSound(bool on)
        {
            // Mutes when either the stored SFX setting is off or the caller asks for off; e.g.
            // with SFX disabled, ToggleSound(true) still passes true and keeps sounds muted, so a
            // caller can silence sound but never override the player's setting.
            ZenvoRix.SoundPlayer.ToggleSoundsMute(!isSoundEnabled || !on);
        }

        /// <summary>
        /// Toggles the music setting.
        /// </summary>
        /// <param name="on">On/Off music setting.</param>
        public static void ToggleMusic(bool on)
        {
            // Same rule as ToggleSound, applied to music.
            ZenvoRix.SoundPlayer.ToggleMusicMute(!isMusicEnabled || !on);
        }

        /// <summary>
		/// Toggles the player's input.
        /// </summary>
        /// <param name="on">Enable/Disable input.</param>
        public static void ToggleInput(bool on)
        {
            if (on)
            {
                ZenvoRix.DPInput.Instance.EnableInput();
            }
            else
            {
                ZenvoRix.DPInput.Instance.DisableInput();
            }
        }

        /// <summary>
        /// Only SFX, MUSIC and RESETGAME are handled; other module types are ignored.
        /// </summary>
        private static void OnSettingsDataChangedWithType(GameSettingsModuleType type)
        {
            if (type == GameSettingsModuleType.SFX)
            {
                UpdateSound();
            }
            else if (type == GameSettingsModuleType.MUSIC)
            {
                UpdateMusic();
            }
            else if (type == GameSettingsModuleType.RESETGAME)
            {
                ResetGame();
            }
        }

        /// <summary>
        /// Updates the sound settings.
        /// </summary>
        private static void UpdateSound()
        {
            // Reads the stored status and sets the mute from it, which replaces any temporary mute
            // set through ToggleSound.
            IsSoundEnabled = GameSettingsController.GetModuleStatus(GameSettingsModuleType.SFX);
            ZenvoRix.SoundPlayer.ToggleSoundsMute(!IsSoundEnabled);
        }

        /// <summary>
        /// Updates the music settings.
        /// </summary>
        private static void UpdateMusic()
        {
            IsMusicEnabled = GameSettingsController.GetModuleStatus(GameSettingsModuleType.MUSIC);
            ZenvoRix.SoundPlayer.ToggleMusicMute(!IsMusicEnabled);
        }

        private static void ResetGame()
        {
            Debug.Log("<==> reset game");
            SaveDataManager.DeleteSaveData();
        }

        /// <summary>
        /// Updates the test mode settings
        /// </summary>
        /// <param name="enabled">Testmode enabled/disabled</param>
        private static void UpdateTestMode(bool enabled)
        {
            IsTestMode = enabled;
            // The flag is stored in every case; the log line appears only when a QA test UI
            // instance exists.
            if(enabled && QATestUIController.Instance != null)
            {
                Debug.Log("Enabled QA testmode.");
            }
        }
    }
}
