/*
 * Drives module start-up as a chain of promises. It loads the UI, uses cached backend data if
 * present, downloads fresh data, then sets up the store connector, reporting each stage to the
 * IFlowClient. DoModuleInitialized is called on every start path before the download begins, with
 * the cached A/B test or ABTesting.None. A failed download is retried with a forced refresh, and a
 * failed setup is retried, both every CheckInternetInterval seconds with no limit. _iapBackendData
 * holds the downloaded data shared by the download, cache-save and setup steps.
 */
using System;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP.Overlay
{
    public class Flow
    {
        /// <summary>
        /// Delay in seconds before retrying a failed download or store setup.
        /// </summary>
        private const float CheckInternetInterval = 4f;
        
        private readonly IUILoader _uiLoader;
        private readonly IIAPDataLoader _dataLoader;
        private readonly IIAPBaseConnector _iapBaseConnector;
        private readonly IScheduler _scheduler;
        private readonly IFlowClient _client;

        private IAPBackendData _iapCachedData;
        private IAPBackendData _iapBackendData;

        public Flow(IPlatformProvider platformProvider, IIAPBaseConnector baseConnector, IFlowClient client)
        {
            _uiLoader = platformProvider.UILoader;
            _dataLoader = platformProvider.IAPDataLoader;
            _scheduler = platformProvider.Scheduler;
            _iapBaseConnector = baseConnector;
            _client = client;
        }
        


        public void Start()
        {
            DRATEREX.IAP.IAP.Logger.Log("Loading IAP Scene");
            _uiLoader.LoadUI()
                .Then(ui => _client.DoUILoaded(ui))
                .Then(ui =>
                    {
                        // When there is no cache, or the cached data is unreadable or from a
                        // different cache version, the module is initialized with no A/B test and
                        // data is downloaded.
                        if (_dataLoader.HasDataCached)
                        {
                            DRATEREX.IAP.IAP.Logger.Log("Load backend iap data from cache");
                            _dataLoader.LoadFromCache()
                                .Then(
                                    backendData =>
                                        {
                                            if (backendData.LoadingError == LoadingError.CacheError ||
                                                backendData.LoadingError == LoadingError.DifferentCacheVersion)
                                            {
                                                _client.DoModuleInitialized(ABTesting.None);
                                                LoadInternetData();
                                            }
                                            else
                                            {
                                                // Cached data is used only after subscription
                                                // purchases are validated and the data is
                                                // synchronized with the connector's latest item
                                                // data.
                                                _iapBaseConnector.ValidateSubscriptionPurchases();
                                                DataSynchronizer.SynchronizeData(
                                                                                 !_iapBaseConnector
                                                                                     .CurrentPlatformUsesBackendPrices(),
                                                                                 _iapBaseConnector
                                                                                     .GetMostUpdatedItemData(),
                                                                                 backendData.BackendData);
                                                _client.DoCachedBackendDataLoaded(backendData.BackendData);
                                                // The client gets the data before the module is
                                                // initialized with the cached A/B test; the download
                                                // still follows, so the cache serves only as a first
                                                // display.
                                                _client.DoModuleInitialized(backendData.BackendData.GetABTestingType());
                                                LoadInternetData();
                                            }
                                })
                                .Catch(e =>
                                {
                                    DRATEREX.IAP.IAP.Logger.Log("An exception happened while loading from cache : \n" + e.Message + "\n" + e.StackTrace);
                                    _client.DoModuleInitialized(ABTesting.None);
                                    LoadInternetData();
                                });
                        }
                        else
                        {
                            DRATEREX.IAP.IAP.Logger.Log("Backend data not cached on the device.");
                            _client.DoModuleInitialized(ABTesting.None);
                            LoadInternetData();
                        }
                    })
                .Catch(e =>
                {
                    // The outer handler only logs; nothing is retried here.
                    DRATEREX.IAP.IAP.Logger.Log("An error happened while running IAP flow : \n" + e.Message + "\n" + e.StackTrace);
                });
        }

        /// <summary>
        /// forceRefresh is false on the first download and true on every retry scheduled by
        /// DoLoadingBackendDataFailed.
        /// </summary>
        private void LoadInternetData(bool forceRefresh = false)
        {
            DRATEREX.IAP.IAP.Logger.Log("Download backend iap data from internet");
            _dataLoader.LoadFromInternet(_client.DPBaseProxy, forceRefresh)
                .Then(
                    backendData =>
                        {
                            // A CannotConnect result is treated like a failed request and goes to
                            // the retry path.
                            if (backendData.LoadingError == LoadingError.CannotConnect)
                            {
                                DoLoadingBackendDataFailed(new Exception("Connexion probably timed out."));
                            }
                            else
                            {
                                DRATEREX.IAP.IAP.Logger.Log("Succeed to connect to the server.");
                                string errors;
                                // Data with a missing access point image is thrown as an exception
                                // instead of being synchronized, shown or cached.
                                if(!DataSynchronizer.CheckDataIntegrity(backendData.BackendData, out errors))
                                {
                                    throw new Exception("Data is not valid : " + errors);
                                }
                                DataSynchronizer.SynchronizeData(!_iapBaseConnector.CurrentPlatformUsesBackendPrices(),
                                                                 _iapBaseConnector.GetMostUpdatedItemData(),
                                                                 backendData.BackendData);
                                _client.DoBackendDataDownloaded(backendData.BackendData);

                                // The downloaded data is kept for SetupStore and stamped with the
                                // module's backend version before it is saved.
                                _iapBackendData = backendData.BackendData;
                                _iapBackendData.BackendVersion = DRATEREX.IAP.IAP.BackendVersion;
                                // Store setup starts only after the cache save succeeds; a failed
                                // save goes to the download retry path.
                                _dataLoader.SaveToCache(_iapBackendData)
                                           .Then(SetupStore)
                                           .Catch(DoLoadingBackendDataFailed);
                            }
                        })
                .Catch(DoLoadingBackendDataFailed);
        }



        private void SetupStore()
        {
            DRATEREX.IAP.IAP.Logger.Log("Setup IAP Base.");
            // After setup, the connector's vendor data is synchronized into the same backend data,
            // the client is told, and the data is saved to the cache again.
            _iapBaseConnector.Setup(_iapBackendData)
                             .Then(vendorData =>
                                   DataSynchronizer.SynchronizeData(!_iapBaseConnector.CurrentPlatformUsesBackendPrices(),
                                                                    vendorData, _iapBackendData))
                             .Then(_ => _client.DoIAPBaseSetupSucceeded(_iapBackendData))
                             .Then(_ => _iapBackendData.BackendVersion = DRATEREX.IAP.IAP.BackendVersion)
                             .Then(_ => _dataLoader.SaveToCache(_iapBackendData))
                             .Catch(exception =>
                             {
                                 DRATEREX.IAP.IAP.Logger.Log("Setup of IAP Base failed. Will retry in " + CheckInternetInterval + "s");
                                 // A SetupFailedException carries its specific error; any other
                                 // exception is reported as Unknown.
                                 var ex = exception as SetupFailedException;
                                 InitializeIAPBaseError error = ex != null ? ex.Error : InitializeIAPBaseError.Unknown;
                                 _client.DoIAPBaseSetupFailed(error);
                                 // SetupStore reschedules itself, so setup is retried until it
                                 // succeeds.
                                 _scheduler.WaitSeconds(CheckInternetInterval, SetupStore);
                             });
        }

        private void DoLoadingBackendDataFailed(Exception e)
        {
            DRATEREX.IAP.IAP.Logger.Log("An error happened while running IAP flow to load internet data. Will retry in " + CheckInternetInterval +"s : \n" +
                       e.Message + "\n" + e.StackTrace);
            // The client is told the server was unreachable before the forced-refresh retry is
            // scheduled.
            _client.DoCannotConnectBackendServer();
            _scheduler.WaitSeconds(CheckInternetInterval, () => LoadInternetData(true));
        }
    }
}
