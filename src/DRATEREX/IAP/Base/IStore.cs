/*
 * Wraps a store behind events, because every action method returns void. Setup answers through
 * OnSetupSucceeded or OnSetupFailed, Purchase answers through the purchasing pair, and
 * RestorePurchases answers through the restoring pair, with products carried as IAPVendorData.
 */
using System;
using System.Collections.Generic;

namespace DRATEREX.IAP.Base
{
	public interface IStore
	{
		//Events
		event Action OnSetupSucceeded;
		event Action<List<IAPVendorData>> OnRestoringSucceeded;
		event Action<RestoreIAPBaseError> OnRestoringFailed;
		
		event Action<InitializeIAPBaseError> OnSetupFailed;
		event Action<IAPVendorData> OnPurchasingSucceeded;
		event Action<IAPVendorData, IAPBasePurchaseError> OnPurchasingFailed;
		
		
		
		void Setup ( List<IAPVendorData> itemsSold);
		List<IAPVendorData> GetProducts();
		List<IAPVendorData> GetBoughtProducts();
		bool CanPurchase ( IAPVendorData itemData );
		void Purchase ( IAPVendorData itemData );
		void RestorePurchases();
		void ValidateSubscriptionPurchases( List<IAPVendorData> iapVendorData );
		
	}
	
	/// <summary>
	/// Reasons delivered through OnRestoringFailed.
	/// </summary>
	public enum RestoreIAPBaseError
	{
		Unknown,
		NotImplemented
	}
}
