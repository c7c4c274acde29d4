/*
 * Reads store links, live versions, the town season and an IAP-button flag from Unity Remote
 * Settings. Link and version keys are built as "<platform prefix>_<game name>". When the remote
 * value for a store link is present, it is saved to the cache through TownPlayerPrefsHelper. When
 * it is empty, the cached link is used instead. Versions, the season and the flag are never
 * cached.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public static class RemoteSettingsHelper
	{
		private static string storeLinkPrefixiOS = "StoreLink_iOS";
		private static string storeLinkPrefixGoogle = "StoreLink_Google";
		private static string storeLinkPrefixAmazon = "StoreLink_Amazon";
		private static string storeLinkPrefixHuawei = "StoreLink_Huawei";
		private static string liveVersionPrefixiOS = "LiveVersion_iOS";
		private static string liveVersionPrefixGoogle = "LiveVersion_Google";
		private static string liveVersionPrefixAmazon = "LiveVersion_Amazon";
		private static string closedPortalString = "closed";

		public static bool TryGetAppStoreLink(Games game, PlatformType targetPlatform, out string link)
		{
			link = string.Empty;

			string prefix = string.Empty;

			switch (targetPlatform)
			{
				case PlatformType.IOS:
					prefix = storeLinkPrefixiOS;
					break;

				case PlatformType.GOOGLE:
					prefix = storeLinkPrefixGoogle;
					break;

				case PlatformType.AMAZON:
					prefix = storeLinkPrefixAmazon;
					break;

				case PlatformType.HUAWEI:
					prefix = storeLinkPrefixHuawei;
					break;

				default:
					Debug.Log("Unknown platform, aborting...");
					return false;
			}

			// For example, PlatformType.IOS and a game named X give the key "StoreLink_iOS_X".
			string key = prefix + "_" + game.ToString();

			Debug.Log("Requesting remote setting : " + key);

			link = UnityEngine.RemoteSettings.GetString(key, string.Empty);

			// An empty string means the key was absent or had no value.
			if (link == string.Empty)
			{
				Debug.Log("Failed to get remote setting, referencing last cached version.");

				link = TownPlayerPrefsHelper.Instance.GetCachedStoreLink(game);
			}
			else
			{
				TownPlayerPrefsHelper.Instance.SaveStoreLink(game, link);
			}

			// A "closed" value is cached and returned in link like any other, but the method
			// reports false. An empty remote value with no cached link also gives false.
			return link != string.Empty && !link.Equals(closedPortalString);
		}

		public static bool TryGetAppStoreVersion(out string version, PlatformType targetPlatform)
		{
			version = string.Empty;

			string prefix = string.Empty;

			// There is no Huawei case here, so Huawei falls to the default and returns false.
			switch (targetPlatform)
			{
				case PlatformType.IOS:
					prefix = liveVersionPrefixiOS;
					break;

				case PlatformType.GOOGLE:
					prefix = liveVersionPrefixGoogle;
					break;

				case PlatformType.AMAZON:
					prefix = liveVersionPrefixAmazon;
					break;

				default:
					Debug.Log("Unknown platform, aborting...");
					return false;
			}
			
			string key = prefix + "_" + LinkerGameGlobalManager.GameName.ToString();

			Debug.Log("Requesting remote setting : " + key);

			version = UnityEngine.RemoteSettings.GetString(key, string.Empty);

			return version != string.Empty;
		}

		public static bool TryGetTownSeason(out TownSeason season)
		{
			// A missing key yields an empty string, which Enum.Parse rejects. The exception is
			// caught, season is set to Normal, and the result is false. Member names are matched
			// ignoring case.
			return TryConvertStringToTownSeason(UnityEngine.RemoteSettings.GetString("TownSeason", string.Empty), out season);
		}

		private static bool TryConvertStringToTownSeason(string seasonString, out TownSeason season)
		{
			bool result = false;

			try
			{
				season = (TownSeason) System.Enum.Parse(typeof(TownSeason), seasonString, true);
				result = true;
			}
			catch (System.Exception)
			{
				season = TownSeason.Normal;
				result = false;
			}

			return result;
		}

		public static bool TryGetShowIAPButton()
		{
			// Defaults to true when the key is absent.
			bool show = UnityEngine.RemoteSettings.GetBool("ShowIAPButton", true);
			return show;
		}
	}
}
