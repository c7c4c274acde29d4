/*
 * Runs in-app purchases through a Huawei Java plugin instead of Unity purchasing. Setup creates a
 * HuaweiIAP game object whose callbacks feed back into this class, then initializes the Java side
 * with IDs and keys from runtime core data. A paid purchase saves the item ID and a request ID in
 * PlayerPrefs before calling Pay, so after the next SDK initialization that order can be queried
 * again. _currentIAPVendorData and _isPurchasing carry one purchase from Purchase to its success
 * or failure callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Base;
using DRATEREX.Base.Data;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
	public class IAPStoreHuawei : IStore
	{
		#region Publics

		public event Action                       OnSetupSucceeded;
		/// <summary>
		/// The accessors only log and never store the handler, so subscribers to this event and to
		/// OnRestoringFailed are never called.
		/// </summary>
		public event Action<List<IAPVendorData>>  OnRestoringSucceeded
		{
			//Not implemented by Huawei SDK.
			add    => ShowRestoringNotImplementedMessage();
			remove => ShowRestoringNotImplementedMessage();
		}
	    public event Action<RestoreIAPBaseError> OnRestoringFailed
		{
			//Not implemented by Huawei SDK.
			add    => ShowRestoringNotImplementedMessage();
			remove => ShowRestoringNotImplementedMessage();
		}

		public event Action<InitializeIAPBaseError>    OnSetupFailed;
		public event Action<IAPVendorData>             OnPurchasingSucceeded;
		public event Action<IAPVendorData, IAPBasePurchaseError> OnPurchasingFailed;

		#endregion
		
		#region Privates

		/// <summary>
		/// Joins item ID and request ID in the saved pending purchase; for example, item "itemA"
		/// with request "R1" is saved as "itemA;R1".
		/// </summary>
		private const char UnprocessedPurchaseInfoSeparator = ';';
		private const string CurrentUnprocessedPurchaseInfoPrefsKey = "HuaweiIAP_CurrentUnprocessedPurchase";
		private const string HuaweiUnityIAPJavaClassName = "com.zenletix.huawei.iap.HuaweiUnityIAP";
		private const string HuaweiUnityIAPInitializeMethodName = "Initialize";
		private const string HuaweiUnityIAPPayMethodName = "Pay";
		private const string HuaweiIAPCheckOrderMethodName = "GetOrderRequestDetail";
		
		private AndroidJavaClass _huaweiUnityIAPJavaClass;
		private List<IAPVendorData> _items;
		private IAPVendorData _currentIAPVendorData;
		/// <summary>
		/// Set true just before a purchase starts and false after any outcome; HandlePurchaseFailed
		/// raises its event only while this is true.
		/// </summary>
		private bool _isPurchasing;

		private void CreateHuaweiIAPGameObject()
		{
			GameObject huaweiIAPGameObject = new GameObject(typeof(HuaweiIAP).Name);
			HuaweiIAP huaweiIAP = huaweiIAPGameObject.AddComponent<HuaweiIAP>();
			huaweiIAP.Initialize();
			huaweiIAP.OnSDKInitialized      += HuaweiIAP_OnSDKInitialized;
			huaweiIAP.OnSDKInitializeFailed += HuaweiIAP_OnSDKInitializeFailed;
			huaweiIAP.OnPurchaseSuccess     += HuaweiIAP_OnPurchaseSuccess;
			huaweiIAP.OnPurchaseFailed      += HuaweiIAP_OnPurchaseFailed;
		}

		private void InitializeJavaPlugin()
		{
			DPBaseData dpBaseData = new DPBaseData();
			IAPInformationData iapInformationData = dpBaseData.GetRuntimeCoreData().iapInformationData;
			
			_huaweiUnityIAPJavaClass = new AndroidJavaClass(HuaweiUnityIAPJavaClassName);
			_huaweiUnityIAPJavaClass.CallStatic(HuaweiUnityIAPInitializeMethodName, iapInformationData.huaweiCPID, iapInformationData.huaweiAppID, iapInformationData.huaweiPrivatePaymentKey, iapInformationData.huaweiPublicPaymentKey);
		}

		#endregion

		#region IStore Methods
		
		/// <summary>
		/// Items are stored first so that later callbacks can use them. An exception from creating
		/// the game object or calling the Java initializer is logged and reported as an Unknown
		/// setup failure; success arrives later through HuaweiIAP_OnSDKInitialized.
		/// </summary>
		public void Setup(List<IAPVendorData> itemsSold)
		{
			_items = itemsSold;
			try
			{
				CreateHuaweiIAPGameObject();

				InitializeJavaPlugin();
			}
			catch (Exception e)
			{
				ShowLog("Error setting up Huawei store:\n" + e.StackTrace);
				OnSetupFailed?.Invoke(InitializeIAPBaseError.Unknown);
			}
		}

		public bool CanPurchase(IAPVendorData itemData)
		{
			return !itemData.IsBought;
		}

		public List<IAPVendorData> GetBoughtProducts()
		{
			List<IAPVendorData> iapVendorDataOutput =
				 _items.Where(x => x.IsBought).ToList();

			return iapVendorDataOutput;
		}
		
		public List<IAPVendorData> GetProducts()
		{
			return _items;
		}

		/// <summary>
		/// Replaces each entry in _items with the cached entry of the same ID when the cache marks
		/// it bought; cached items that are unbought or absent from _items are ignored.
		/// </summary>
		private void SynchronizeWithCache()
		{
			StorageAction storageAction = new StorageAction(new StorageIO());
			if(storageAction.HasCache())
			{
				IAPItemDatabase iapItemDatabase = storageAction.LoadFromDisk();
				List<IAPVendorData> cachedItems = iapItemDatabase.GetItems();

				foreach (IAPVendorData cachedVendorData in cachedItems)
				{
					if(cachedVendorData.IsBought && _items.Any(x => x.ID == cachedVendorData.ID))
					{
						IAPVendorData currentVendorData =
							_items.First(x => x.ID == cachedVendorData.ID);


						int currentItemIndexFromCache = _items.IndexOf(currentVendorData);
						_items[currentItemIndexFromCache] = cachedVendorData;
					}
				}
			}
		}

		/// <summary>
		/// The item becomes current before the price is checked, so every path can report it. A
		/// parsed price of zero or below completes at once as a free item. A positive price saves
		/// the pending order before the Java Pay call, and the result then returns through the
		/// HuaweiIAP callbacks.
		/// </summary>
		public void Purchase(IAPVendorData itemData)
		{
			SetCurrentVendorData(itemData);
			bool wasPriceParsedSuccessfully = 
				Editor.PriceParser.ParsePrice(itemData.ItemPrice, out float price);
			if (wasPriceParsedSuccessfully)
			{
				if (price <= 0)	// Free IAPs.
				{
					SetStorePurchasingState(true);
					HandlePurchaseSuccess();
				}
				else if (price > 0)
				{
					SetStorePurchasingState(true);
					string requestID = GenerateRandomRequestID();
					PlayerPrefs.SetString(CurrentUnprocessedPurchaseInfoPrefsKey, itemData.ID + UnprocessedPurchaseInfoSeparator + requestID);
					PlayerPrefs.Save();
					_huaweiUnityIAPJavaClass.CallStatic(HuaweiUnityIAPPayMethodName, itemData.ItemName, itemData.ItemName, requestID, price);
				}
			}
			else
			{
				ShowLog("Error parsing price to float " + itemData.ID + " " + itemData.ItemPrice);
				// The purchasing state is set first so that HandlePurchaseFailed passes its guard
				// and raises the failure event.
				SetStorePurchasingState(true);
				HandlePurchaseFailed();
			}
		}

		public void RestorePurchases()
		{
			
		}

		public void ValidateSubscriptionPurchases(List<IAPVendorData> iapVendorData)
		{
			
		}
		
		#endregion
		
		#region Unique Functions

		/// <summary>
		/// Combines a timestamp down to ten-thousandths of a second with a random int; for example,
		/// a random value of 42 gives the timestamp followed by "_42".
		/// </summary>
		private static string GenerateRandomRequestID()
		{
			int numericValue = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
			string dateString = DateTime.Now.ToString("yyyy-MM-dd_HH_mm_ss_ffff");
			return $"{dateString}_{numericValue}";
		}

		/// <summary>
		/// Raises success for the current item whatever the purchasing flag is, then clears both
		/// pieces of purchase state.
		/// </summary>
		private void HandlePurchaseSuccess()
		{
			OnPurchasingSucceeded?.Invoke(_currentIAPVendorData);
			SetStorePurchasingState(false);
			SetCurrentVendorData(null);
		}

		private void HandlePurchaseFailed()
		{
			if(_isPurchasing)
				OnPurchasingFailed?.Invoke(_currentIAPVendorData, IAPBasePurchaseError.Unknown);
			SetStorePurchasingState(false);
			SetCurrentVendorData(null);
		}

		/// <summary>
		/// Splits the saved pair at the first separator, so "itemA;R1" gives item "itemA" and
		/// request "R1". The order is queried only when that item exists and is not bought. A value
		/// without a separator makes Substring throw, and that exception is logged. The key is
		/// deleted in every case, so a pending order is checked at most once.
		/// </summary>
		private void HandleUnprocessedPurchases()
		{
			if (PlayerPrefs.HasKey(CurrentUnprocessedPurchaseInfoPrefsKey))
			{
				try
				{
					string unprocessedPurchaseInfo = PlayerPrefs.GetString(CurrentUnprocessedPurchaseInfoPrefsKey);
					string unprocessedBundleId = unprocessedPurchaseInfo.Substring(0, unprocessedPurchaseInfo.IndexOf(UnprocessedPurchaseInfoSeparator));
					string requestID = unprocessedPurchaseInfo.Substring(unprocessedPurchaseInfo.IndexOf(UnprocessedPurchaseInfoSeparator) + 1);
					IAPVendorData itemData = GetProducts().FirstOrDefault(x => x.ID == unprocessedBundleId);
					if (itemData != null && !itemData.IsBought)
					{
						ShowLog("Will try to process purchase for: " + unprocessedBundleId);
						SetCurrentVendorData(itemData);
						_huaweiUnityIAPJavaClass.CallStatic(HuaweiIAPCheckOrderMethodName, requestID);
					}
				}
				catch (Exception e)
				{
					ShowLog("Error whilst trying to process last purchase info:\n" + e.StackTrace);
				}
				
				DeleteUnprocessedPurchaseKey();
			}
		}

		private static void DeleteUnprocessedPurchaseKey()
		{
			if (PlayerPrefs.HasKey(CurrentUnprocessedPurchaseInfoPrefsKey))
			{
				PlayerPrefs.DeleteKey(CurrentUnprocessedPurchaseInfoPrefsKey);
				PlayerPrefs.Save();
			}
		}

		#endregion

		#region Events from HuaweiIAP Plugin

		/// <summary>
		/// The cache is synchronized first so that HandleUnprocessedPurchases skips items already
		/// marked bought; setup success is raised before any pending order is queried.
		/// </summary>
		private void HuaweiIAP_OnSDKInitialized(string message)
		{
			ShowLog("Setup Success");

			SynchronizeWithCache();
			OnSetupSucceeded?.Invoke();
			HandleUnprocessedPurchases();
		}

		private void HuaweiIAP_OnSDKInitializeFailed(string message)
		{
			ShowLog("SetupFailed Message:\n" + message);
			OnSetupFailed?.Invoke(InitializeIAPBaseError.Unknown);
		}

		/// <summary>
		/// Clearing the key here stops a completed order from being queried again after the next
		/// initialization; on failure the key stays until then.
		/// </summary>
		private void HuaweiIAP_OnPurchaseSuccess(string message)
		{
			ShowLog("Purchase Success:\n" + message);
			HandlePurchaseSuccess();
			DeleteUnprocessedPurchaseKey();
		}

		private void HuaweiIAP_OnPurchaseFailed(string message)
		{
			ShowLog("PurchaseFailed Message:\n" + message);
			HandlePurchaseFailed();
		}

		#endregion
		
		#region Privates
			
		private void ShowLog(string message)
		{
			IAPBaseLogger.Log(GetType() + ": " + message);
		}
			
		private void ShowRestoringNotImplementedMessage()
		{
			ShowLog("IAP items restoring events won't be called by Huawei Store since it is not implemented.");
		}
		
		private void SetCurrentVendorData(IAPVendorData vendorData)
		{
			_currentIAPVendorData = vendorData;
		}
		
		private void SetStorePurchasingState(bool isPurchasing)
		{
			_isPurchasing = isPurchasing;
		}
		
		#endregion
	}
}
