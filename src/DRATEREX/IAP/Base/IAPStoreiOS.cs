/*
 * Adds Apple-specific restoring and subscription checks to the shared Unity store. Restoring goes
 * through the Apple extensions, and the completion flag becomes either a restore success with the
 * bought products or an Unknown restore failure.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Store = UnityEngine.Purchasing.AppStore;

namespace DRATEREX.IAP.Base
{
	public class IAPStoreiOS : IAPStoreUnity
	{
		public IAPStoreiOS()
		{
		}

		public override void RestorePurchases()
		{
			IAppleExtensions appleExtensions = Extensions.GetExtension<IAppleExtensions>();
			appleExtensions.RestoreTransactions(OnRestoringUpdating);
		}

		/// <summary>
		/// A subscription is active only if the receipt is an Apple in-app receipt whose expiration
		/// date is later than the current UTC time; any other receipt gives false and logs an empty
		/// date.
		/// </summary>
		protected override bool ValidateSubscription(UnityEngine.Purchasing.Security.IPurchaseReceipt productReceipt)
		{
			bool subscriptionActive = false;
			
			AppleInAppPurchaseReceipt appleInAppPurchaseReceipt = productReceipt as AppleInAppPurchaseReceipt;
			if(appleInAppPurchaseReceipt != null)
			{
				subscriptionActive = 
					appleInAppPurchaseReceipt.subscriptionExpirationDate >
					DateTime.Now.ToUniversalTime();
			}
			Debug.Log(GetType()+ ": Subscription expiration date :" + 
				  appleInAppPurchaseReceipt?.subscriptionExpirationDate +
				  "|| System Date: " + DateTime.Now.ToUniversalTime());
			return subscriptionActive;
		}
		
		private void OnRestoringUpdating(bool complete)
		{
			if (complete) SendOnRestoringSucceeded(GetBoughtProducts()); else SendOnRestoringFailed(RestoreIAPBaseError.Unknown);
		}
	}
}
