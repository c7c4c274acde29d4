/*
 * Reads the build's runtime settings (platform, licence key...) through an IRuntimeSettingsLoader,
 * by default the Resources text asset "RuntimeSettings" (one "Key=Value" a line).
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Deploy.Platforms;

namespace DRATEREX.Deploy.Runtime
{
	public class BuildData
	{
		/// <summary>
		/// Set from the GoogleLVLKey runtime setting; an empty string when the setting is absent.
		/// </summary>
		public string GoogleLVLKey;
	}

	public class ResourcesRuntimeSettingsLoader : IRuntimeSettingsLoader
	{
		private const string FILE_PATH = "RuntimeSettings";

		private Dictionary<string, string> values;

		public bool GetValue(string key, out string value)
		{
			// The asset is parsed once, on the first lookup, and the dictionary is reused; without
			// the asset it stays empty and every key reports not found.
			if (values == null)
			{
				values = new Dictionary<string, string>();
				TextAsset text = Resources.Load<TextAsset>(FILE_PATH);
				if (text != null)
				{
					// Only the first '=' splits, so "Key=a=b" stores "a=b"; Trim drops spaces and
					// a trailing '\r'; a line with no '=' or a leading '=' is skipped; a repeated
					// key keeps its last value.
					foreach (string line in text.text.Split('\n'))
					{
						int split = line.IndexOf('=');
						if (split > 0)
							values[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
					}
				}
			}
			return values.TryGetValue(key, out value);
		}
	}

	public static class BuildChecker
	{
		/// <summary>
		/// Public and static, so another IRuntimeSettingsLoader assigned here serves every later
		/// lookup.
		/// </summary>
		public static IRuntimeSettingsLoader Loader = new ResourcesRuntimeSettingsLoader();

		public static BuildData GetData()
		{
			return new BuildData
			{
				GoogleLVLKey = Get(CommonRuntimeSettings.GoogleLVLKey)
			};
		}

		public static IPlatform GetPlatform()
		{
			// The comparison is exact and case-sensitive, so an absent, empty or unknown Platform
			// value gives IOS.
			switch (Get(CommonRuntimeSettings.Platform))
			{
				case "Google": return new Google();
				case "Amazon": return new Amazon();
				case "Huawei": return new Huawei();
				default: return new IOS();
			}
		}

		/// <summary>
		/// The enum member's name is the lookup key, e.g. CommonRuntimeSettings.Platform reads
		/// "Platform"; a key the loader does not find gives an empty string.
		/// </summary>
		private static string Get(CommonRuntimeSettings key)
		{
			string value;
			return Loader.GetValue(key.ToString(), out value) ? value : string.Empty;
		}
	}
}
