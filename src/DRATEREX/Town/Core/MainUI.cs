/*
 * The game's overlay buttons, kept across scenes: Show slides them in, Hide takes them out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class MainUI : MonoBehaviour
	{
		private static MainUI instance;

		[SerializeField] private List<MainUIButton> buttons = new List<MainUIButton>();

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
			foreach (MainUIButton button in buttons)
				button.Initialize();
		}

		public void Show()
		{
			foreach (MainUIButton button in buttons)
			{
				button.Reset();
				button.Toggle(true);
			}
		}

		public void Hide()
		{
			foreach (MainUIButton button in buttons)
				button.Toggle(false);
		}
	}
}
