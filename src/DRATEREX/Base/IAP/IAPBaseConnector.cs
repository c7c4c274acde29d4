/*
 * Joins the IAP overlay to the build's store (chosen by platform) and to the encrypted IAP save.
 * Until the store is set up, the items and their bought state are those of the save. Setup sells
 * the backend's items and resolves with the store's products, or rejects with SetupFailedException.
 * Every purchase or restore the store confirms is marked bought and saved before it is announced;
 * a restore that finds nothing is reported as failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Deploy.Platforms;
using DRATEREX.Deploy.Runtime;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;

namespace DRATEREX.Base.IAP
{
	public class IAPBaseConnector : IIAPBaseConnector
	{
		public event Action OnRestoreFailed;
		public event Action<string> OnPurchaseSucceed;
		public event Action<string, IAPBasePurchaseError> OnPurchaseFailed;

		private readonly IStore store;
		private readonly StorageAction storageAction;
		private List<IAPVendorData> items;
		private Promise<List<IAPVendorData>> setupPromise;

		public IAPBaseConnector() : this(CreateStore(BuildChecker.GetPlatform()), new StorageAction(new StorageIO()))
		{
		}

		public IAPBaseConnector(IStore store, StorageAction storageAction)
		{
			this.store = store;
			this.storageAction = storageAction;

			IAPItemDatabase cache = storageAction.LoadFromDisk();
			if (cache != null) items = cache.GetItems();

			store.OnSetupSucceeded += Store_OnSetupSucceeded;
			store.OnSetupFailed += Store_OnSetupFailed;
			store.OnPurchasingSucceeded += Store_OnPurchasingSucceeded;
			store.OnPurchasingFailed += Store_OnPurchasingFailed;
			store.OnRestoringSucceeded += Store_OnRestoringSucceeded;
			store.OnRestoringFailed += Store_OnRestoringFailed;
		}

		private static IStore CreateStore(IPlatform platform)
		{
			if (platform is Google) return new IAPStoreGooglePlay();
			if (platform is Amazon) return new IAPStoreAmazon();
			if (platform is Huawei) return new IAPStoreHuawei();
			return new IAPStoreiOS();
		}

		public bool IsSetup { get; private set; }

		public List<IAPVendorData> GetMostUpdatedItemData()
		{
			return items;
		}

		public Promise<List<IAPVendorData>> Setup(IAPBackendData iapData)
		{
			setupPromise = new Promise<List<IAPVendorData>>();
			store.Setup(DataSynchronizer.ConvertBackendDataToVendorData(iapData).ToList());
			return setupPromise;
		}

		public IAPBasePurchaseError PurchaseItem(string itemID)
		{
			IAPVendorData item = FindItem(itemID);
			if (item == null || !store.CanPurchase(item))
				return IAPBasePurchaseError.ItemUnavailable;

			store.Purchase(item);
			return IAPBasePurchaseError.None;
		}

		public void Restore()
		{
			store.RestorePurchases();
		}

		public bool HasPurchasedItem(string itemID)
		{
			IAPVendorData item = FindItem(itemID);
			return item != null && item.IsBought;
		}

		public bool CurrentPlatformUsesBackendPrices()
		{
			return store is IAPStoreHuawei;
		}

		public void ValidateSubscriptionPurchases()
		{
			if (items != null) store.ValidateSubscriptionPurchases(items);
		}

		private IAPVendorData FindItem(string itemID)
		{
			return items == null ? null : items.FirstOrDefault(item => item.ID == itemID);
		}

		private void MarkBought(IAPVendorData boughtItem)
		{
			IAPVendorData item = FindItem(boughtItem.ID);
			if (item == null)
			{
				item = boughtItem;
				items.Add(item);
			}
			item.SetItemBought(true);
			item.SetReceipt(boughtItem.Receipt);
		}

		private void Save()
		{
			storageAction.SaveToDisk(new IAPItemDatabase(items));
		}

		#region Store events

		private void Store_OnSetupSucceeded()
		{
			items = store.GetProducts();
			IsSetup = true;
			Save();
			setupPromise.Resolve(items);
		}

		private void Store_OnSetupFailed(InitializeIAPBaseError error)
		{
			setupPromise.Reject(new SetupFailedException(error));
		}

		private void Store_OnPurchasingSucceeded(IAPVendorData vendorData)
		{
			MarkBought(vendorData);
			Save();
			if (OnPurchaseSucceed != null) OnPurchaseSucceed(vendorData.ID);
		}

		private void Store_OnPurchasingFailed(IAPVendorData vendorData, IAPBasePurchaseError error)
		{
			if (OnPurchaseFailed != null) OnPurchaseFailed(vendorData != null ? vendorData.ID : null, error);
		}

		private void Store_OnRestoringSucceeded(List<IAPVendorData> restoredItems)
		{
			if (restoredItems.Count == 0)
			{
				IAPBaseLogger.Log("Restore found no purchases.");
				if (OnRestoreFailed != null) OnRestoreFailed();
				return;
			}

			restoredItems.ForEach(MarkBought);
			Save();
			if (OnPurchaseSucceed != null) restoredItems.ForEach(item => OnPurchaseSucceed(item.ID));
		}

		private void Store_OnRestoringFailed(RestoreIAPBaseError error)
		{
			IAPBaseLogger.Log("Restore failed: " + error);
			if (OnRestoreFailed != null) OnRestoreFailed();
		}

		#endregion
	}
}
