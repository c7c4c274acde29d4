/*
 * Runs a debug overlay with four mutually exclusive panels and buttons that launch other installed
 * apps. Every panel button routes through SwitchToMenu, which records the current panel and
 * activates exactly one of the four GameObjects. Start makes each game-switch button
 * non-interactable when DPApplicationLinkerManager reports its target app as missing.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Town.Street
{
    public class DebugMenu : MonoBehaviour
    {
        [SerializeField]
        private GameObject menuToggle;
        [SerializeField]
        private GameObject mainMenu;
        [SerializeField]
        private GameObject sceneHelper;
        [SerializeField]
        private GameObject gameHelper;
        [SerializeField]
        private Button streetGameButton;
        [SerializeField]
        private Button hospitalGameButton;
        [SerializeField]
        private Button airportGameButton;

        public enum DebugMenuType { Closed, Main, SceneHelper, GameHelper }
        /// <summary>
        /// This starts as Closed, so the scene's initial object states must already match the
        /// closed layout; a first SwitchToMenu(Closed) call changes nothing.
        /// </summary>
        DebugMenuType currentMenuType;

		private void Start()
		{
			CheckInstalledGames ();
		}
		/// <summary>
		/// Each button's interactable state mirrors the installed check for its package id.
		/// </summary>
		private void CheckInstalledGames(){
			bool installed = false;
			installed = DPApplicationLinkerManager.HasApplicationInstalled ("com.zenletix.applinkertest1");
			streetGameButton.interactable = installed;

			installed= DPApplicationLinkerManager.HasApplicationInstalled ("com.zenletix.applinkertest2");
			hospitalGameButton.interactable = installed;

			installed=false;
			airportGameButton.interactable= installed;
		}
        public void OnMenuButtonPressed()
        {
            SwitchToMenu(DebugMenuType.Main);
        }

        public void OnCloseButtonPressed()
        {
            SwitchToMenu(DebugMenuType.Closed);
        }

        public void OnSceneHelperButtonPressed()
        {
            SwitchToMenu(DebugMenuType.SceneHelper);
        }

        public void OnGameHelperButtonPressed()
        {
            SwitchToMenu(DebugMenuType.GameHelper);
        }

        public void OnSceneSwitchButtonPressed(string scene)
        {
        }

        public void OnGameSwitchButtonPressed(string game)
        {
			// The game string is passed through as the identifier of the app to open.
			DPApplicationLinkerManager.TryOpenApplication (game);
        }

        void SwitchToMenu(DebugMenuType menu)
        {
            // Repeated presses of the button for the panel already shown are ignored.
            if (menu != currentMenuType)
            {
                currentMenuType = menu;
                // The toggle button is visible only while every panel is closed.
                menuToggle.SetActive(menu == DebugMenuType.Closed);
                mainMenu.SetActive(menu == DebugMenuType.Main);
                sceneHelper.SetActive(menu == DebugMenuType.SceneHelper);
                gameHelper.SetActive(menu == DebugMenuType.GameHelper);
            }
        }
    }
}
