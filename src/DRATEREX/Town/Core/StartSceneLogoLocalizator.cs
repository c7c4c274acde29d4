/*
 * Sets the start-scene logo SVG for a language, taken from a serialized lookup list. If the list
 * has no entry for that language, the English entry is used. Initialize takes the language from
 * DPBaseLanguageChecker and applies its logo, then passes DPBaseLanguageManager's language to
 * LocalizeLogos. OnValidate reapplies the language chosen in the inspector, so the logo updates as
 * the field is edited.
 */
using DRATEREX.Base.Language;
using DRATEREX.Base.Language.Services;
using SVGImporter;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public partial class StartSceneLogoLocalizator : MonoBehaviour, IInitializeable
    {
        [Serializable]
        public class StartSceneLogoData
        {
            [SerializeField] private DPBaseLanguage logoLanguage;
            [SerializeField] private SVGAsset logoSVG;

            public DPBaseLanguage LogoLanguage { get { return logoLanguage; } }
            public SVGAsset LogoSVG { get { return logoSVG; } }
        }

        [SerializeField] private SVGRenderer logoRenderer;
        [SerializeField] private List<StartSceneLogoData> logoDataLookUp;

        /// <summary>
        /// The inspector default; Initialize overwrites it with the detected language.
        /// </summary>
        [SerializeField] private DPBaseLanguage logoLanguage = DPBaseLanguage.English;

        public void Initialize()
        {
            logoLanguage = DPBaseLanguageChecker.GetLanguage();
            ApplyLogo(logoLanguage);
            LocalizeLogos(DPBaseLanguageManager.Instance.Language);
        }

        private void OnValidate()
        {
            ApplyLogo(logoLanguage);
        }

        private void ApplyLogo(DPBaseLanguage language)
        {
            StartSceneLogoData data = GetLogoData(language);
            // With no matching entry and no English entry, the renderer keeps whatever SVG it had.
            if (data != null)
            {
                logoRenderer.vectorGraphics = data.LogoSVG;
            }
        }

        private StartSceneLogoData GetLogoData(DPBaseLanguage logoLanguage)
        {
            // Find returns the first match, so if the list holds two entries for one language, the
            // first wins.
            StartSceneLogoData data = logoDataLookUp.Find((entry) => entry.LogoLanguage == logoLanguage);

            if(data == null)
            {
                data = logoDataLookUp.Find((entry) => entry.LogoLanguage == DPBaseLanguage.English);
            }

            return data;
        }
    }
}
