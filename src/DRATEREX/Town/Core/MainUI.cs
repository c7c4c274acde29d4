/*
 * The game's overlay buttons, kept across scenes: Show slides them in, Hide takes them out. They
 * share the overlay's sound player. The home button (tap once to wobble, again to confirm) takes
 * the game back to its start scene; there it stays out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class MainUI : MonoBehaviour
	{
		private const string START_SCENE = "start";

		private static MainUI instance;

		[SerializeField] private List<MainUIButton> buttons = new List<MainUIButton>();
		[SerializeField] private MainUIButton homeButton;
		[SerializeField] private ZenvoRix.SoundPlayer soundPlayer;

		public static MainUI Instance
		{
			get
			{
				if (instance == null)
					new GameObject("MainUI").AddComponent<MainUI>();
				return instance;
			}
		}

		private void Awake()
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			if (soundPlayer != null)
				soundPlayer.Initialize();
			foreach (MainUIButton button in buttons)
				button.Initialize();
			if (homeButton != null)
				homeButton.OnButtonConfirmed += LoadStartScene;
		}

		public void Show()
		{
			foreach (MainUIButton button in buttons)
			{
				button.Reset();
				button.Toggle(button != homeButton || TownLoader.CurrentSceneName != START_SCENE);
			}
		}

		public void Hide()
		{
			foreach (MainUIButton button in buttons)
				button.Toggle(false);
		}

		private void LoadStartScene()
		{
			TownLoader.LoadSceneWithId((int)LinkerGameGlobalManager.GameName);
		}
	}
}
