/*
 * Loads backend data from cache or from the internet, with forceRefresh defaulting to false, and
 * saves data back to the cache.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.Data
{
	public interface IIAPDataLoader
	{
		bool HasDataCached { get; }
		IPromise<BackendDataLoadingResult> LoadFromCache();
		IPromise SaveToCache( IAPBackendData data );
		IPromise<BackendDataLoadingResult> LoadFromInternet( IDPBaseProxy moduleProxy, bool forceRefresh = false );
	}
}
