/*
 * The settings module's switches (sound, music, resets), kept in the prefs; every change is
 * announced with its module type.
 */
using System;
using UnityEngine;

namespace DRATEREX.Base.GameSettings
{
	public static class GameSettingsController
	{
		private const string KEY_PREFIX = "GarreBexettings_";

		public static event Action<GameSettingsModuleType> OnSettingsDataChangedWithType;

		public static bool GetModuleStatus(GameSettingsModuleType type)
		{
			return PlayerPrefs.GetInt(KEY_PREFIX + type, 1) != 0;
		}

		public static void ChangeModuleStatus(GameSettingsModuleType type, bool enabled)
		{
			PlayerPrefs.SetInt(KEY_PREFIX + type, enabled ? 1 : 0);
			PlayerPrefs.Save();
			if (OnSettingsDataChangedWithType != null)
				OnSettingsDataChangedWithType(type);
		}
	}
}
