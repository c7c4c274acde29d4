/*
 * Part of the start scene logo localizator that puts every logo image into the given language,
 * resetting each localizer to its default first.
 */
using DRATEREX.Base.Language;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public partial class StartSceneLogoLocalizator : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        private ImageLocalizerUI[] logoLocalizers; 

        private void LocalizeLogos(DPBaseLanguage language)
        {
            foreach(var localizer in logoLocalizers)
            {
                localizer.Default();
                localizer.Localize(language);
            }
        }
    }
}
