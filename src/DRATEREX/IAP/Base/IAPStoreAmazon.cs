/*
 * Configures Unity purchasing for the Amazon app store by building a configuration from the
 * Amazon-targeted standard module and passing it, with the sold items, to the shared base setup.
 */
using UnityEngine.Purchasing;
using Store = UnityEngine.Purchasing.AppStore;

namespace DRATEREX.IAP.Base
{
	public class IAPStoreAmazon : IAPStoreUnity
	{
		public override void Setup(System.Collections.Generic.List<IAPVendorData> itemsSold)
		{
			StandardPurchasingModule standardPurchasingModule =
				StandardPurchasingModule.Instance(Store.AmazonAppStore);

			ConfigurationBuilder purchasingModuleBuilder =
				ConfigurationBuilder.Instance(standardPurchasingModule);

			SetupBuilder(purchasingModuleBuilder, itemsSold);
		}
	}
}
