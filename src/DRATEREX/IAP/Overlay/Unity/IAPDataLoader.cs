/*
 * Backend data of the store: downloaded through the module proxy and kept in PlayerPrefs as JSON.
 * A cache of another backend version or that cannot be read is reported, not used; empty fetched
 * data means the server could not be reached.
 */
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class IAPDataLoader : IIAPDataLoader
    {
        private const string CacheKey = "DPIAP_BackendData";

        public bool HasDataCached => PlayerPrefs.HasKey(CacheKey);

        public IPromise<BackendDataLoadingResult> LoadFromCache()
        {
            var json = PlayerPrefs.GetString(CacheKey);
            BackendDataLoadingResult result;
            if (IAPSerializer.GetBackendVersion(json) != DRATEREX.IAP.IAP.BackendVersion)
            {
                result = new BackendDataLoadingResult(null, LoadingError.DifferentCacheVersion);
            }
            else
            {
                try
                {
                    result = new BackendDataLoadingResult(IAPSerializer.ConvertToIAPData(json), LoadingError.None);
                }
                catch (FailedJSONConversionException)
                {
                    result = new BackendDataLoadingResult(null, LoadingError.CacheError);
                }
            }

            var promise = new Promise<BackendDataLoadingResult>();
            promise.Resolve(result);
            return promise;
        }

        public IPromise SaveToCache(IAPBackendData data)
        {
            PlayerPrefs.SetString(CacheKey, IAPSerializer.ConvertToJson(data));
            PlayerPrefs.Save();
            var promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public IPromise<BackendDataLoadingResult> LoadFromInternet(IDPBaseProxy moduleProxy, bool forceRefresh = false)
        {
            return moduleProxy.GetFetchedData().Then(json => string.IsNullOrEmpty(json)
                ? new BackendDataLoadingResult(null, LoadingError.CannotConnect)
                : new BackendDataLoadingResult(IAPSerializer.ConvertToIAPData(json), LoadingError.None));
        }
    }
}
