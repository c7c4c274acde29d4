/*
 * Connects the overlay to the store. Setup resolves a promise with vendor items for the given
 * backend data. PurchaseItem returns an error code at once, while the final purchase outcome
 * arrives through events keyed by item ID.
 */
using System;
using System.Collections.Generic;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay
{
	public interface IIAPBaseConnector
	{
		event Action OnRestoreFailed;
		event Action<string> OnPurchaseSucceed;
		event Action<string, IAPBasePurchaseError> OnPurchaseFailed;

		bool IsSetup{ get; }
		
		List<IAPVendorData> GetMostUpdatedItemData();
		Promise< List<IAPVendorData> > Setup( IAPBackendData iapData );
		IAPBasePurchaseError PurchaseItem( string itemID );
		void Restore();
		bool HasPurchasedItem( string itemID );
		bool CurrentPlatformUsesBackendPrices();
		void ValidateSubscriptionPurchases();
	}
}
