/*
 * Hands out promises of localized text for the IAP module and loads the module's language data the
 * first time text is requested. Until loading finishes, each request is queued with its English
 * source text. The load callback marks the language as loaded, resolves the queued promises in
 * arrival order and clears the queue. After that, each request resolves immediately.
 */
using DRATEREX.Base.Language;
using DRATEREX.IAP.Overlay;
using DRATEREX.IAP.Overlay.UI;
using DRATEREX.IAP.Promises;
using JetBrains.Annotations;

namespace DRATEREX.IAP.Overlay.Unity
{
    [UsedImplicitly]
    public class UnityTranslator : ITranslator
    {
        readonly System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, Promise<string>>> _waitingPromises =
            new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, Promise<string>>>();

        bool _loadingModule;
        bool _languageLoaded;


        #region ITranslator

        public IPromise<string> GetLocalizedText(string englishText)
        {
            var p = new Promise<string>();

            if (_languageLoaded)
            {
                ResolvePromise(p, englishText);
            }
            else
            {
                _waitingPromises.Add(new System.Collections.Generic.KeyValuePair<string, Promise<string>>(englishText, p));

                // Only the first request before loading completes starts the load. The flag is
                // never reset, so the load is requested at most once per translator.
                if (!_loadingModule)
                {
                    DPBaseLanguageManager.Instance.LoadModuleLanguage(DRATEREX.IAP.IAP.IAPModuleKey,
                        HandleOnModuleLanguageLoaded);
                    _loadingModule = true;
                }
            }

            return p;
        }

        /// <summary>
        /// Setting the flag first means any request made from inside a resolution resolves
        /// immediately instead of being queued.
        /// </summary>
        void HandleOnModuleLanguageLoaded()
        {
            _languageLoaded = true;

            foreach (var p in _waitingPromises)
                ResolvePromise(p.Value, p.Key);
            _waitingPromises.Clear();
        }

        static void ResolvePromise(IPendingPromise<string> promise, string englishText)
        {
            // The lookup is keyed by the English text under the IAP module key.
            promise.Resolve(
                DPBaseLanguageManager.Instance.GetModuleLocalizedText(DRATEREX.IAP.IAP.IAPModuleKey, englishText, false));
        }

        #endregion
    }
}
