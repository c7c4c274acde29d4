/*
 * Mediates between the public IAP facade, the loading Flow (as its IFlowClient), the starter and
 * store UI controllers, and the purchase connector's events. The UI controllers exist only after
 * DoUILoaded, so show requests made earlier are recorded in flags.
 * DisplayUI_If_WasRequested_BeforeLoaded replays those requests after the UI loads, after cached
 * data loads and after store setup succeeds. Purchases go through one private path whether they
 * start from the store UI or from code, and a flag ties the next success event to analytics for
 * that request.
 */
using System;
using DRATEREX.Base;
using DRATEREX.Deploy.Platforms;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP
{
    public class IAPInputProcessor : IFlowClient
    {
        private readonly IDPBaseProxy _moduleProxy;
        private readonly IIAPBaseConnector _iapBaseConnector;
        private readonly IPlatformProvider _platformProvider;

        private ShopEntranceUIController _shopEntranceUIController;
        private StoreUIController _storeUIController;
        /// <summary>
        /// Deferred-request flags: set when a show call arrives before the controllers exist, and
        /// cleared once the UI is shown or a hide call cancels the request.
        /// </summary>
        private bool _showStarterUiOnLoad;
        private bool _showStoreUiOnLoad;
        private string _accessPointOnLoad;
        /// <summary>
        /// True from a purchase request until its success or failure is handled; only success
        /// events seen while it is set are logged to analytics.
        /// </summary>
        private bool _purchaseTriggeredByUser;
        private readonly IIAPListener _listener;
        /// <summary>
        /// Records whether the store was opened from the starter button, so that closing the store
        /// shows the starter again.
        /// </summary>
        private bool _fromStarterButton;

        public IAPInputProcessor(IPlatformProvider platformProvider, IIAPBaseConnector iapBaseConnector, IIAPListener listener, IDPBaseProxy moduleProxy)
        {
            _iapBaseConnector = iapBaseConnector;
            ListenToBaseConnectorEvents();
            _platformProvider = platformProvider;
            _listener = listener;
            _moduleProxy = moduleProxy;
        }

        public IDPBaseProxy DPBaseProxy
        {
            get { return _moduleProxy; }
        }

        public bool HasPurchasedItem(string itemID)
        {
            return _iapBaseConnector.HasPurchasedItem(itemID);
        }

        private void ListenToBaseConnectorEvents()
        {
            _iapBaseConnector.OnRestoreFailed += IAPBaseConnector_OnRestoreFailed;
            _iapBaseConnector.OnPurchaseSucceed += IAPBaseConnector_OnPurchaseSucceed;
            _iapBaseConnector.OnPurchaseFailed += IAPBaseConnector_OnPurchaseFailed;
        }

        /// <summary>
        /// Called by Flow once the UI is loaded. Every data and setup callback below uses the
        /// controllers built here, and Flow issues them only after this call.
        /// </summary>
        public void DoUILoaded(IAPViews views)
        {
            _shopEntranceUIController = new ShopEntranceUIController(views.StarterUI, OpenShop, _platformProvider.ScreenInfo);
            var imageLoader = new ImageLoaderFlow(new ItemImageLoader(_platformProvider.SpriteLoader, _platformProvider.Scheduler), _platformProvider.Scheduler);

            var iapLock = new IAPLock(_platformProvider.ParentLocker);
            _storeUIController = new StoreUIController(views.StoreUI, imageLoader, iapLock, _platformProvider.ScreenInfo)
            {
                OnBuyingItem = StoreUIController_OnBuyingItem,
                OnRestoringItems = StoreUIController_OnRestoringItems
            };
            // The restore button is hidden on the three platform types listed in
            // SupportRestoreButton.
            if (!SupportRestoreButton(_platformProvider.Platform))
            {
                _storeUIController.HideRestoreButton();
            }

            DisplayUI_If_WasRequested_BeforeLoaded();
        }

        public void DoModuleInitialized(ABTesting currentABTesting)
        {
            try
            {
                _moduleProxy.SetABTesting(currentABTesting);
                _moduleProxy.SetBackendVersionRequested();
                _moduleProxy.DoModuleInitialized();
            }
            catch (Exception e)
            {
                IAP.Logger.Log("Exception occured when initializing the module "+ e.Message + "\n" + e.StackTrace);
                throw;
            }
           
        }

        private void DisplayUI_If_WasRequested_BeforeLoaded()
        {
            // Each replay goes through the normal show path, which clears its flag; a deferred
            // store request opens with fromStarterButton false.
            if (_showStarterUiOnLoad) ShowStarterUI();
            if (_showStoreUiOnLoad) ShowStoreUI(_accessPointOnLoad);
        }

        /// <summary>
        /// Handler for the starter's shop button: it hides the starter and opens the store at the
        /// splash-screen access point, marking the store as opened from the button.
        /// </summary>
        private void OpenShop()
        {
            HideStarterUI();
            ShowStoreUI(IAP.SplashscreenAccessPoint, true);
        }

        /// <summary>
        /// Runs when the store UI reports closing. The callback is cleared first, so a later close
        /// reaches this handler only after ShowStoreUI assigns it again.
        /// </summary>
        void StoreUIController_OnShopClosed()
        {
            _storeUIController.OnShopClosed = null;
            if (_fromStarterButton) ShowStarterUI();
            HideStoreUI();
        }

        public void ShowStarterUI()
        {
            if (_shopEntranceUIController != null)
            {
                _showStarterUiOnLoad = false;
                _shopEntranceUIController.ShowUI();
            }
            else
            {
                _showStarterUiOnLoad = true;
            }
        }

        public void HideStarterUI()
        {
            if(_shopEntranceUIController != null) _shopEntranceUIController.HideUI();
            _showStarterUiOnLoad = false;
        }

        public void ShowStoreUI(string accessPoint, bool fromStarterButton = false)
        {
            _fromStarterButton = fromStarterButton;
            if(_storeUIController != null)
            {
                // When the proxy reports the screen busy, the call returns without opening the
                // store, and a pending deferred request stays flagged.
                if (_moduleProxy.IsScreenBusy())
                {
                    return;
                }

                // The module is marked on screen and the close handler is wired before the store
                // opens; then the listener is told the store is open.
                _moduleProxy.SetModuleOnScreen(true);
                _storeUIController.OnShopClosed = StoreUIController_OnShopClosed;
                _storeUIController.Open(accessPoint);
                _listener.DoToggleStoreUI(true);
                _showStoreUiOnLoad = false;
            }
            else
            {
                _showStoreUiOnLoad = true;
                _accessPointOnLoad = accessPoint;
            }
        }

        public void HideStoreUI()
        {
            if (_storeUIController != null)
            {
                _moduleProxy.SetModuleOnScreen(false);
                _storeUIController.Close();
                _listener.DoToggleStoreUI(false);
            }
            else
            {
                _showStoreUiOnLoad = false;
            }
        }

        public void DoCachedBackendDataLoaded(IAPBackendData data)
        {
            Analytics.ABTestingID = data.GetABTestingType();
            _shopEntranceUIController.DoBackendDataLoaded(data);
            _storeUIController.DoCachedBackendDataLoaded(data);
            // Cached data may be what the UI was waiting for, so pending show requests are
            // replayed here as well; the downloaded-data path below does not replay them.
            DisplayUI_If_WasRequested_BeforeLoaded();
        }

        public void DoCannotConnectBackendServer()
        {
            _storeUIController.DoCannotConnectBackendServer();
        }

        public void DoBackendDataDownloaded(IAPBackendData data)
        {
            Analytics.ABTestingID = data.GetABTestingType();
            _shopEntranceUIController.DoBackendDataLoaded(data);
            _storeUIController.DoBackendDataDownloaded(data);
        }

        public void DoIAPBaseSetupSucceeded(IAPBackendData data)
        {
            IAP.Logger.Log(GetType().Name + " IAPBaseSetupSucceeded");
            _storeUIController.DoIAPBaseSetupSucceed(data);
            _listener.DoSetupCompleted();
            DisplayUI_If_WasRequested_BeforeLoaded();
        }

        public void DoIAPBaseSetupFailed(InitializeIAPBaseError error)
        {
            IAP.Logger.Log(GetType().Name + " DoIAPBaseSetupFailed");
            _storeUIController.DoIAPBaseSetupFailed(error);
        }

        private void StoreUIController_OnBuyingItem(string id)
        {
            PurchaseItem(id);
        }

        public void PurchaseItemOutsideOfUI(string id)
        {
            PurchaseItem(id);
        }

        private void PurchaseItem(string id)
        {
            IAP.Logger.Log("Requested purchase of : " + id);
            // Set before requesting so that a success event that follows is logged to analytics.
            _purchaseTriggeredByUser = true; 

            IAPBasePurchaseError purchaseError = RequestPurchase(id);
            // A request refused at once (for example StoreNotSetup when the connector is not set
            // up) is reported as a failure immediately. An accepted request only logs that the
            // purchase screen was shown and then waits for the connector's events.
            if ( purchaseError != IAPBasePurchaseError.None )
            {
                PurchaseFailed(id, purchaseError);
            }
            else
            {
                Analytics.Log_PurchaseScreenShown();
            }
        }

        private IAPBasePurchaseError RequestPurchase(string id)
        {
            IAPBasePurchaseError error =  !_iapBaseConnector.IsSetup ? IAPBasePurchaseError.StoreNotSetup : _iapBaseConnector.PurchaseItem(id);
            return error;
        }

        private void IAPBaseConnector_OnPurchaseSucceed(string itemPurchasedID)
        {
            IAP.Logger.Log("Purchase of " + itemPurchasedID + " succeed");
            // Success events with no pending request skip analytics but still update the store UI
            // and notify the listener.
            if (_purchaseTriggeredByUser)
            {
                Analytics.Log_PurchaseResult(true, IAPBasePurchaseError.None);
                Analytics.Log_LocalyticsPurchaseStatus(itemPurchasedID, true);
                _purchaseTriggeredByUser = false;
            }

            _storeUIController.DoSucceedPurchaseItem(_iapBaseConnector.GetMostUpdatedItemData());
            _listener.DoItemBought(itemPurchasedID);
        }

        private void IAPBaseConnector_OnPurchaseFailed(string itemPurchasedID, IAPBasePurchaseError purchaseError)
        {
            PurchaseFailed(itemPurchasedID, purchaseError);
        }

        /// <summary>
        /// Shared by immediate refusals and the connector's failure event: it logs, records
        /// analytics, informs the store UI and clears the pending-purchase flag.
        /// </summary>
        private void PurchaseFailed(string itemPurchasedID, IAPBasePurchaseError purchaseError)
        {
            IAP.Logger.Log("Purchase failed with error : " + purchaseError);
            Analytics.Log_PurchaseResult(false, purchaseError);
            Analytics.Log_LocalyticsPurchaseStatus(itemPurchasedID, false);
            StoreUIController.DoPurchaseFailed(purchaseError);
            _purchaseTriggeredByUser = false;
        }

        private void StoreUIController_OnRestoringItems()
        {
            IAP.Logger.Log("Requested Restore items");
            // Restore is only requested from a connector that is set up; otherwise the store UI is
            // told straight away that restore failed.
            if (_iapBaseConnector.IsSetup)
            {
                _iapBaseConnector.Restore();
            }
            else
            {
                StoreUIController.DoRestoreFailed();
            }
        }

        private void IAPBaseConnector_OnRestoreFailed()
        {
            StoreUIController.DoRestoreFailed();
        }

        /// <summary>
        /// True unless the platform's runtime type is exactly one of the three listed; subclasses
        /// of those types are not matched.
        /// </summary>
        private static bool SupportRestoreButton(IPlatform platform)
        {
            return platform.GetType() != typeof (Google) && platform.GetType() != typeof (Amazon) &&
                   platform.GetType() != typeof (Huawei);
        }
    }
}
