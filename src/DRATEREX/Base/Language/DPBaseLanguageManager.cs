/*
 * Holds the player's language for the framework and its modules: the device language, or the one
 * saved once it has been chosen.
 */
using UnityEngine;
using DRATEREX.Base.Language.Services;

namespace DRATEREX.Base.Language
{
	public partial class DPBaseLanguageManager
	{
		private const string LANGUAGE_KEY = "DPBaseLanguage";

		private static DPBaseLanguageManager instance;

		public static DPBaseLanguageManager Instance
		{
			get
			{
				if (instance == null)
					instance = new DPBaseLanguageManager();
				return instance;
			}
		}

		public DPBaseLanguage Language { get; private set; }

		private DPBaseLanguageManager()
		{
			Initialize();
		}

		public void Initialize()
		{
			Language = (DPBaseLanguage)PlayerPrefs.GetInt(LANGUAGE_KEY, (int)DPBaseLanguageChecker.GetLanguage());
		}

		public void SetLanguage(DPBaseLanguage language)
		{
			Language = language;
			PlayerPrefs.SetInt(LANGUAGE_KEY, (int)language);
			PlayerPrefs.Save();
		}
	}
}
