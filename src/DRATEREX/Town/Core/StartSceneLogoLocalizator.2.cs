using DRATEREX.Base.Language;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class StartSceneLogoLocalizator : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        private ImageLocalizerUI[] logoLocalizers; 

        public void Initialize()
        {
            LocalizeLogos(DPBaseLanguageManager.Instance.Language);
        }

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
