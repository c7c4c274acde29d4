/*
 * Drives the store screen: it receives backend data, cached or downloaded, fills the UI for the
 * current access point and starts image loading. Buy clicks go through IAPLock; the lock reports
 * back through the listener methods, which raise OnBuyingItem or clear the pending item. Purchase
 * success re-syncs greyed-out items, while connection, setup, purchase and restore failures show
 * popups and a no-internet indicator. Open and Close set the access point, show or hide the UI,
 * unload images and reset the popup flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
    public class StoreUIController : IIAPLockListener 
    {
        public Action OnShopClosed;
        public Action OnRestoringItems;
        public Action<string> OnBuyingItem;

        private readonly IStoreUI _ui;
        private readonly IImageLoaderFlow _imageLoaderFlow;
        private readonly IAPLock _iapLock;
        private readonly IScreenInfo _screenInfo;
        
        private IAPBackendData _iapBackendData;
        /// <summary>
        /// Once cached data exists, a failed backend connection shows only the indicator and no
        /// popup.
        /// </summary>
        private bool _alreadyGotDataFromCache;
        /// <summary>
        /// Limits the no-internet popup to one per opening; shared by connection and setup failures
        /// and reset in Close.
        /// </summary>
        private bool _didShowNoInternetPopup;
        /// <summary>
        /// Access point used until Open sets one, so data arriving before any Open fills the
        /// "Start" layout.
        /// </summary>
        private string _accessPointID = DRATEREX.IAP.IAP.SplashscreenAccessPoint;
        /// <summary>
        /// Held between the buy click and the lock result, because DoOnUnlockingSucceeded reads its
        /// ID.
        /// </summary>
        private IUIItem _itemClicked;

        public StoreUIController(IStoreUI ui, IImageLoaderFlow imageLoaderFlow, IAPLock iapLock, IScreenInfo screenInfo)
        {
            _ui = ui;
            _ui.Initialize();
            _ui.CloseButton.Click = Close;
            _ui.RestoreButton.Click = Restore;
            _iapLock = iapLock;
            _iapLock.UIView = _ui;
            _iapLock.IAPLockListener = this;
            _imageLoaderFlow = imageLoaderFlow;
            _screenInfo = screenInfo;
            // The loading animation stays until DoBackendDataDownloaded hides it; cached data
            // alone does not hide it.
            _ui.ShowLoadingAnimation();
        }

        public void HideRestoreButton()
        {
            _ui.HideRestoreButton();
        }

        public void DoCachedBackendDataLoaded(IAPBackendData data)
        {
            _alreadyGotDataFromCache = true;
            TransferData(data);
        }

        public void DoCannotConnectBackendServer()
        {
            ShowNoInternetIndicator();

            if (!_alreadyGotDataFromCache && !_didShowNoInternetPopup && _ui.OnScreen)
            {
                Logger.Log("Could not connect to backend. Display popup.");
                Popup.Display(ErrorMessages.InternetConnexionError);
                _didShowNoInternetPopup = true;
            }
        }

        public void DoBackendDataDownloaded(IAPBackendData data)
        {
            HideNoInternetIndicator();
            _ui.HideLoadingAnimation();
            TransferData(data);
        }

        /// <summary>
        /// Rebuilds the items for the stored access point, so data that arrives while the store is
        /// closed or open always matches the last Open.
        /// </summary>
        public void TransferData(IAPBackendData data)
        {
            Logger.Log("Transfer Data to UI.");
            _iapBackendData = data;
            FetchData(_accessPointID);
            _ui.UpdateLayout();
        }
        
        /// <summary>
        /// willBeOnScreen lets Open load images for display before _ui.Show runs, while OnScreen is
        /// still false. When the store is hidden, images are only downloaded in the background.
        /// </summary>
        private void FetchData(string accessPoint, bool willBeOnScreen = false)
        {
            UIItemDataFetcher.FetchData(_iapBackendData, _ui, accessPoint, Purchase, PlayVideo, _screenInfo);

            if (willBeOnScreen || _ui.OnScreen)
                _imageLoaderFlow.LoadFromDiskAndWebImagesFor(GetPool_UIItemsInUse());
            else 
                _imageLoaderFlow.LoadInBackgroundWebImagesFor(GetPool_UIItemsInUse());
        }

        private IEnumerable<IUIItem> GetPool_UIItemsInUse()
        {
            // Large items come first, then small ones; images are queued in this order.
            var result = new List<IUIItem>(_ui.UILargeItemsPool.InUse());
            result.AddRange(_ui.UISmallItemsPool.InUse());
            return result;
        }

        private void ShowNoInternetIndicator()
        {
            _ui.ShowNoInternetIndicator();
        }

        private void HideNoInternetIndicator()
        {
            _ui.HideNoInternetIndicator();
        }

        private void PlayVideo(IUIItem item, string videoPath)
        {
            LogPlayVideoAnalyticEvent(item);
            _ui.PlayVideo(videoPath);
        }

        public void Purchase(IUIItem item)
        {
            Logger.Log("Clicked on Buy Button for item : " + item.ID);
            // The buy tap is logged even when the item is greyed out and no purchase follows.
            LogPurchaseAnalyticEvent(item);
            
            if (item.GreyedOut) 
            {
                Logger.Log("Item " + item.ID + " already bought");
                return;
            }
            
            _itemClicked = item;
            _iapLock.OpenLock();
        }

        public void DoOnUnlockingSucceeded()
        {
            if(OnBuyingItem != null)
                OnBuyingItem(_itemClicked.ID);
        }

        public void DoSucceedPurchaseItem(List<IAPVendorData> updatedVendorData)
        {
            // Updated vendor data is merged into the held backend data before the UI reads
            // IsBought from it.
            DataSynchronizer.SynchronizeDataWithCachedPrice(updatedVendorData, _iapBackendData);
            SynchronizeUI();
        }

        private void SynchronizeUI()
        {
            foreach (var item in _iapBackendData.BackendItemDatas)
            {
                var uiItem = GetUIItem(item.ID);
                // Backend items not shown at this access point have no UI item and are skipped.
                if (uiItem != null)
                    uiItem.GreyedOut = item.IsBought;
            }
        }

        public static void DoPurchaseFailed(IAPBasePurchaseError error)
        {
            int errorCode;
            var message = ErrorMessages.GetEnglishMessage(error, out errorCode);
            // An errorCode of -1 means the message has no code, so no error text is substituted.
            Popup.Display(message, errorCode == -1 ? null : ErrorMessages.PurchaseErrorPrefix + errorCode);
        }

        public void DoOnUnlockingFailed()
        {
            _itemClicked = null;
        }

        public void Open(string accessPoint)
        {
            Logger.Log("Store opened at access point " + accessPoint);
            _accessPointID = accessPoint;
            // Without data yet, the items are filled later when TransferData runs with this access
            // point.
            if (_iapBackendData != null)
                FetchData(accessPoint, true);
            _ui.Show();
            
            Analytics.Log_Enter(accessPoint);
        }

        public void Close()
        {
            // The lock is closed first so no purchase flow stays open behind the hidden store.
            _iapLock.ForceClose();
            _ui.Hide();
            _didShowNoInternetPopup = false;
            _imageLoaderFlow.UnloadImages();

            if (OnShopClosed != null)
                OnShopClosed();
        }

        private void Restore()
        {
            if (OnRestoringItems != null)
                OnRestoringItems();
        }

        public static void DoRestoreFailed()
        {
            Popup.Display(ErrorMessages.InternetConnexionError);
        }

        private IUIItem GetUIItem(string itemID)
        {
            // Large items are searched first; an ID in both pools returns the large one.
            var item = _ui.UILargeItemsPool.InUse().FirstOrDefault(u => u.ID == itemID);
            if (item == null)
                item = _ui.UISmallItemsPool.InUse().FirstOrDefault(u => u.ID == itemID);
            return item;
        }

        public void DoIAPBaseSetupSucceed(IAPBackendData data)
        {
            TransferData(data);
            HideNoInternetIndicator();
        }

        public void DoIAPBaseSetupFailed(InitializeIAPBaseError error)
        {
            // The failure is ignored when the store is hidden or a popup was already shown this
            // opening.
            if (!_ui.OnScreen || _didShowNoInternetPopup)
                return;

            int errorCode;
            var message = ErrorMessages.GetEnglishMessage(error, out errorCode);
            Popup.Display(message, errorCode == -1 ? null : ErrorMessages.InitializationErrorPrefix + errorCode);
            _didShowNoInternetPopup = true;

            ShowNoInternetIndicator();
        }

        private void LogPlayVideoAnalyticEvent(IUIItem item)
        {
            // The item's config for the current access point decides whether a large or small tap
            // event is logged, along with its placement.
            BackendItemData itemData = _iapBackendData.GetItem(item.ID);

            AccessPointConfig config = itemData.GetAccessPointConfig(_accessPointID);

            if (config.GetItemSize() == ItemSize.Large)
            {
                Analytics.Log_BigVideoTap(item.ID, config.Placement);
            }
            else
            {
                Analytics.Log_SmallVideoTap(item.ID, config.Placement);
            }
        }
        
        private void LogPurchaseAnalyticEvent(IUIItem item)
        {
            BackendItemData itemData = _iapBackendData.GetItem(item.ID);

            AccessPointConfig config = itemData.GetAccessPointConfig(_accessPointID);

            if (config.GetItemSize() == ItemSize.Large)
            {
                Analytics.Log_BigBuyTap(item.ID, config.Placement);
            }
            else
            {
                Analytics.Log_SmallBuyTap(item.ID, config.Placement);
            }
        }
    }
}
