/*
 * Texts of the framework's modules (the store, ...) in the player's language. Each module keeps its
 * translations per language in Resources/Languages/<module>/<language>, a JSON object from the
 * English text to the translated one; a text without translation stays English.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace DRATEREX.Base.Language
{
    public partial class DPBaseLanguageManager
    {
        private readonly Dictionary<string, Dictionary<string, string>> _moduleTexts =
            new Dictionary<string, Dictionary<string, string>>();

        public void LoadModuleLanguage(string moduleKey, Action onLoaded)
        {
            GetModuleTexts(moduleKey);
            onLoaded();
        }

        public string GetModuleLocalizedText(string moduleKey, string englishText, bool emptyWhenMissing)
        {
            string text;
            if (GetModuleTexts(moduleKey).TryGetValue(englishText, out text))
                return text;
            return emptyWhenMissing ? string.Empty : englishText;
        }

        private Dictionary<string, string> GetModuleTexts(string moduleKey)
        {
            var path = "Languages/" + moduleKey + "/" + Language;
            Dictionary<string, string> texts;
            if (!_moduleTexts.TryGetValue(path, out texts))
            {
                var asset = Resources.Load<TextAsset>(path);
                texts = asset != null
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text)
                    : new Dictionary<string, string>();
                _moduleTexts[path] = texts;
            }
            return texts;
        }
    }
}
