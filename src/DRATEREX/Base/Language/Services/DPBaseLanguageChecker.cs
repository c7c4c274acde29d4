/*
 * Maps the device's language to the framework's languages; English when it has none of them.
 */
using System.Globalization;

namespace DRATEREX.Base.Language.Services
{
	public static class DPBaseLanguageChecker
	{
		/// <summary>
		/// Reads CurrentUICulture at the time of the call; any two-letter code not listed below
		/// falls to English.
		/// </summary>
		public static DPBaseLanguage GetLanguage()
		{
			CultureInfo culture = CultureInfo.CurrentUICulture;
			switch (culture.TwoLetterISOLanguageName)
			{
				// Traditional when the culture name contains "Hant" or ends in TW or HK, so
				// "zh-Hant", "zh-TW" and "zh-HK" give Traditional, while "zh-CN" or "zh-Hans" give
				// Simplified.
				case "zh": return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") ? DPBaseLanguage.ChineseTraditional : DPBaseLanguage.ChineseSimplified;
				case "da": return DPBaseLanguage.Danish;
				case "nl": return DPBaseLanguage.Dutch;
				case "fi": return DPBaseLanguage.Finnish;
				case "fr": return DPBaseLanguage.French;
				case "de": return DPBaseLanguage.German;
				case "id": return DPBaseLanguage.Indonesian;
				case "it": return DPBaseLanguage.Italian;
				case "ja": return DPBaseLanguage.Japanese;
				case "ko": return DPBaseLanguage.Korean;
				case "pt": return DPBaseLanguage.Portuguese;
				case "ru": return DPBaseLanguage.Russian;
				case "es": return DPBaseLanguage.Spanish;
				case "sv": return DPBaseLanguage.Swedish;
				case "tr": return DPBaseLanguage.Turkish;
				// The region is read from the end of the full name: "en-AU" gives EnglishAU,
				// "en-GB" gives EnglishGB, and "en-US" or the neutral "en" give English.
				case "en": return culture.Name.EndsWith("AU") ? DPBaseLanguage.EnglishAU : culture.Name.EndsWith("GB") ? DPBaseLanguage.EnglishGB : DPBaseLanguage.English;
				default: return DPBaseLanguage.English;
			}
		}
	}
}
