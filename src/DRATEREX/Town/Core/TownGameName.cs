/*
 * Exposes the game identity, main scene ID and localized title from a data file. The file is
 * loaded on first access and kept in a static field for the rest of the run. Every property and
 * GetTitleText go through Data, so whichever is called first triggers the load.
 */
using System;

using UnityEngine;

using DRATEREX.Base.Language;
using DRATEREX.Deploy.FullSerializer;

namespace DRATEREX.Town.Core
{
    public class TownGameName
    {
        private static TownGameNameData data;

        private static TownGameNameData Data
        {
            get
            {
                // Loading happens only while the field is null, after which all readers share the
                // same object.
                if (data == null)
                {
                    LoadData();
                }

                return data;
            }
        }

        #region Properies

        /// <summary>
        /// Gets the current games.
        /// </summary>
        /// <value>The game name.</value>
        public static Games GameName
        {
            get
            {
                return Data.GameName;
            }
        }

        /// <summary>
        /// Gets the id of the main scene.
        /// </summary>
        /// <value>The main scene ID.</value>
        public static int MainSceneID
        {
            get
            {
                return Data.MainSceneID;
            }
        }

        #endregion

        /// <summary>
        /// Gets the game title in current language.
        /// </summary>
        /// <param name="language">Reference to DPBaseLanguage.</param>
        /// <returns>String of game name with consideration of language.</returns>
        public static string GetTitleText(DPBaseLanguage language)
        {
            string titleText = string.Empty;
            // A missing or empty entry falls back to English; e.g. a language with no key returns
            // the English title, and if English is also missing the result stays an empty string.
            if (!Data.LocalisedTextDictionary.ContainsKey(language) || string.IsNullOrEmpty(Data.LocalisedTextDictionary[language]))
            {
                language = DPBaseLanguage.English;
            }
            
            if (Data.LocalisedTextDictionary.ContainsKey(language))
            {
                titleText = Data.LocalisedTextDictionary[language];
            }

            return titleText;
        }

        private static void LoadData()
        {
            TownGameNameDataLoader loader = new TownGameNameDataLoader();
			data = loader.Load();
        }
    }
}
