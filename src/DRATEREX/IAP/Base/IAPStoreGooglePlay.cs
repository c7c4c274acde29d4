/*
 * Configures Unity purchasing for Google Play and checks its subscription receipts. Setup reads
 * the license public key from build data and sets it on the Google Play configuration before
 * handing the builder to the shared base setup.
 */
using System.Collections.Generic;
using DRATEREX.Deploy.Runtime;
using UnityEngine.Purchasing;
using Store = UnityEngine.Purchasing.AppStore;
using UnityPurchasing = UnityEngine.Purchasing.UnityPurchasing;
using GooglePlayReceipt = UnityEngine.Purchasing.Security.GooglePlayReceipt;

namespace DRATEREX.IAP.Base
{
	public class IAPStoreGooglePlay : IAPStoreUnity
	{
		public IAPStoreGooglePlay()
		{
			
		}

		public override void Setup(List<IAPVendorData> itemsSold)
		{
			StandardPurchasingModule standardPurchasingModule =
				StandardPurchasingModule.Instance(Store.GooglePlay);

			ConfigurationBuilder purchasingModuleBuilder =
				ConfigurationBuilder.Instance(standardPurchasingModule);

			string publicLVLKey = GetPublicLVLKey();
			purchasingModuleBuilder.Configure<IGooglePlayConfiguration>().SetPublicKey(publicLVLKey);

			SetupBuilder(purchasingModuleBuilder, itemsSold);
		}

		/// <summary>
		/// Only a Google Play receipt whose purchase state is Purchased counts as active; any other
		/// receipt type, or null, yields false.
		/// </summary>
		protected override bool ValidateSubscription(UnityEngine.Purchasing.Security.IPurchaseReceipt productReceipt)
		{
			bool subscriptionActive = false;
			
			GooglePlayReceipt googlePlayReceipt = productReceipt as GooglePlayReceipt;
			if(googlePlayReceipt != null)
			{
				subscriptionActive =
					googlePlayReceipt.purchaseState ==
					UnityEngine.Purchasing.Security.GooglePurchaseState.Purchased;
			}
			
			return subscriptionActive;
		}

		private static string GetPublicLVLKey()
		{
			var buildData = BuildChecker.GetData();
			return buildData.GoogleLVLKey;
		}
	}
}
