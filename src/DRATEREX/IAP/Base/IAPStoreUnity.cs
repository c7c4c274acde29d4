/*
 * Connects Unity Purchasing to the app's own IAPVendorData items and IAPBase error types. Setup
 * registers each item by ID and product type, then UnityPurchasing.Initialize reports back through
 * OnInitialized or OnInitializeFailed, which raise OnSetupSucceeded or OnSetupFailed. The
 * controller saved in OnInitialized backs GetProducts, GetBoughtProducts, CanPurchase and
 * Purchase, so those need setup to have succeeded first. Purchase outcomes arrive through
 * ProcessPurchase and OnPurchaseFailed. Each rebuilds an IAPVendorData from the Unity product and
 * raises a purchasing event, with the Unity failure reason translated into an
 * IAPBasePurchaseError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace DRATEREX.IAP.Base
{
	public class IAPStoreUnity : IStore, IStoreListener
	{
		public event Action OnSetupSucceeded;
		/// <summary>
		/// The base class raises only OnRestoringFailed, in RestorePurchases; subclasses raise both
		/// restore events through SendOnRestoringSucceeded and SendOnRestoringFailed.
		/// </summary>
		public event Action<List<IAPVendorData>> OnRestoringSucceeded;
		public event Action<RestoreIAPBaseError> OnRestoringFailed;
		public event Action<InitializeIAPBaseError> OnSetupFailed;

		public event Action<IAPVendorData> OnPurchasingSucceeded;
		public event Action<IAPVendorData, IAPBasePurchaseError> OnPurchasingFailed;

		/// <summary>
		/// Null until OnInitialized runs, so any member that reads it throws NullReferenceException
		/// before setup succeeds.
		/// </summary>
		private IStoreController _controller;
		protected IExtensionProvider Extensions;

		/// <summary>
		/// Kept so GetProductPriceString can override editor prices with the configured ItemPrice.
		/// </summary>
		private List<IAPVendorData> initialVendorDatas;

		public virtual void Setup(List<IAPVendorData> itemsSold)
		{
			initialVendorDatas = itemsSold;
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			SetupBuilder(builder, itemsSold);
		}

		/// <summary>
		/// The caller builds the builder, so a subclass can configure it before products are added
		/// and initialization starts.
		/// </summary>
		protected void SetupBuilder(ConfigurationBuilder builder, List<IAPVendorData> itemsSold)
		{
			initialVendorDatas = itemsSold;
			AddItemsToBuilder(builder, itemsSold);
			// Initialization completes later, through this object's OnInitialized or
			// OnInitializeFailed callback.
			UnityPurchasing.Initialize(this, builder);
		}

		private static void AddItemsToBuilder(ConfigurationBuilder builder, List<IAPVendorData> itemsSold)
		{
			for (var i = 0; i < itemsSold.Count; i++)
			{
				var vendorData = itemsSold[i];
				builder.AddProduct(vendorData.ID, vendorData.GetProductType());
			}
		}

		/// <summary>
		/// Builds a fresh IAPVendorData for every product the controller knows. An item is marked
		/// bought, and keeps its receipt, only when CheckForReceipt finds one and ValidateReceipt
		/// accepts it. Otherwise it is set not bought and given an empty receipt.
		/// </summary>
		public List<IAPVendorData> GetProducts()
		{
			var returnList = new List<IAPVendorData>();
			foreach (var product in _controller.products.all)
			{
				var productMetadata = product.metadata;
				var productDefinition = product.definition;
				var vendorData = new IAPVendorData(
					productMetadata.localizedTitle,
					GetProductPriceString(product),
					productDefinition.type,
					productDefinition.storeSpecificId);

				var productHasReceipt = CheckForReceipt(product);

				if (productHasReceipt && ValidateReceipt(
						productDefinition.storeSpecificId,
						product.receipt,
						productDefinition.type))
				{
					IAPBaseLogger.Log("GetProducts: " + vendorData.ID + " Has receipt & passed validation");
					vendorData.SetItemBought(true);
					vendorData.SetReceipt(product.receipt);
				}
				else
				{
					IAPBaseLogger.Log("GetProducts: " + vendorData.ID + " Doesn't have receipt or failed validation");
					vendorData.SetItemBought(false);
					vendorData.SetReceipt("");
				}

				IAPBaseLogger.Log(vendorData.ItemName + " with ID " + vendorData.ID +
					" hasReceipt = " + product.hasReceipt +
					" purchased status = " + vendorData.IsBought + " Price " + vendorData.ItemPrice);

				returnList.Add(vendorData);
			}

			return returnList;
		}

		/// <summary>
		/// Rechecks the stored receipts of subscription items and overwrites IsBought with the
		/// result. Items of any other product type are left as they are.
		/// </summary>
		public void ValidateSubscriptionPurchases(List<IAPVendorData> iapVendorData)
		{
			foreach (var vendorData in iapVendorData)
			{
				if (vendorData.GetProductType() == ProductType.Subscription)
				{
					vendorData.SetItemBought(
						ValidateReceipt(vendorData.ID, vendorData.Receipt, vendorData.GetProductType()));
					IAPBaseLogger.Log(GetType() + " ValidateCachedSubscription " + vendorData.ID +
						" Is subscription active = " + vendorData.IsBought);
				}
			}
		}

		/// <summary>
		/// In the editor, a non-empty configured price replaces the store string. For example, a
		/// configured ItemPrice of "$0.99" is shown even when the editor store reports something
		/// else.
		/// </summary>
		private string GetProductPriceString(Product product)
		{
			var price = product.metadata.localizedPriceString;
			if (Application.isEditor)
			{
				var iapVendorData =
					initialVendorDatas.FirstOrDefault(x => x.ID == product.definition.storeSpecificId);
				if (iapVendorData != null && iapVendorData.ItemPrice != string.Empty) price = iapVendorData.ItemPrice;
			}

			return price;
		}

		/// <summary>
		/// Parses the receipt and looks for an entry whose productID equals the given ID.
		/// Non-subscriptions pass when such an entry exists; subscriptions pass only if
		/// ValidateSubscription accepts that entry.
		/// </summary>
		private bool ValidateReceipt(string productID, string receipt, ProductType productType)
		{
			var before = true;
			// Store subclasses other than these two skip the check and always get true.
			if (this is IAPStoreGooglePlay || this is IAPStoreiOS)
			{
				try
				{
					var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
						Application.identifier);
					// An IAPSecurityException thrown here is caught below and makes the result
					// false.
					var result = validator.Validate(receipt);
					var foundMatch = false;
					// Only the first entry with a matching ID decides the result; a receipt with
					// no match gives false.
					foreach (var productReceipt in result)
					{
						if (productReceipt.productID == productID)
						{
							if (productType == ProductType.Subscription)
							{
								IAPBaseLogger.Log("ValidateReceipt: ProductType.Subscription");
								foundMatch = ValidateSubscription(productReceipt);
							}
							else
							{
								IAPBaseLogger.Log("ValidateReceipt found ID for: " + productReceipt.productID);
								foundMatch = true;
							}

							break;
						}
					}

					before = foundMatch;
				}
				catch (IAPSecurityException e)
				{
					IAPBaseLogger.Log("Invalid receipt: " + e);
					before = false;
				}
			}

			return before;
		}

		/// <summary>
		/// The base class rejects every subscription receipt, so subscriptions validate only in a
		/// subclass that overrides this.
		/// </summary>
		protected virtual bool ValidateSubscription(IPurchaseReceipt productReceipt)
		{
			return false;
		}

		/// <summary>
		/// Includes every product that has a receipt, without validating it. It never calls
		/// SetItemBought or SetReceipt on the items it returns.
		/// </summary>
		public List<IAPVendorData> GetBoughtProducts()
		{
			var boughtProducts = new List<IAPVendorData>();
			foreach (var product in _controller.products.all)
			{
				if (!product.hasReceipt) continue;

				var productMetadata = product.metadata;
				var productDefinition = product.definition;
				var vendorData = new IAPVendorData(
					productMetadata.localizedTitle,
					productMetadata.localizedPriceString,
					productDefinition.type,
					productDefinition.storeSpecificId);

				boughtProducts.Add(vendorData);
			}

			return boughtProducts;
		}

		public bool CanPurchase(IAPVendorData itemData)
		{
			var unityProduct = _controller.products.WithID(itemData.ID);

			return unityProduct.availableToPurchase;
		}

		/// <summary>
		/// Only starts the purchase; the outcome arrives later through ProcessPurchase or
		/// OnPurchaseFailed.
		/// </summary>
		public void Purchase(IAPVendorData itemData)
		{
			_controller.InitiatePurchase(itemData.ID);
		}

		public virtual void RestorePurchases()
		{
			if (OnRestoringFailed != null) OnRestoringFailed(RestoreIAPBaseError.NotImplemented);
		}

		protected void SendOnRestoringSucceeded(List<IAPVendorData> boughtProducts)
		{
			if (OnRestoringSucceeded != null) OnRestoringSucceeded(boughtProducts);
		}

		protected void SendOnRestoringFailed(RestoreIAPBaseError error)
		{
			if (OnRestoringFailed != null) OnRestoringFailed(error);
		}

		/// <summary>
		/// Stores the controller and extensions before raising OnSetupSucceeded, so handlers can
		/// call GetProducts at once.
		/// </summary>
		public virtual void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			_controller = controller;
			Extensions = extensions;
			if (OnSetupSucceeded != null) OnSetupSucceeded();
		}

		/// <summary>
		/// In the editor, a bought entry in the local StorageAction cache also counts as a receipt.
		/// That entry is matched on definition.id, not storeSpecificId.
		/// </summary>
		private bool CheckForReceipt(Product product)
		{
			var returnBool = product.hasReceipt;
			if (Application.isEditor)
			{
				var action = new StorageAction(new StorageIO());
				if (action.HasCache())
				{
					var itemBuyerDatabase = action.LoadFromDisk();
					var items = itemBuyerDatabase.GetItems();
					foreach (var item in items)
						if (item.ID == product.definition.id && item.IsBought)
						{
							returnBool = true;
							break;
						}
				}
			}

			return returnBool;
		}

		public virtual void OnInitializeFailed(InitializationFailureReason error)
		{
			var iapBaseError = ConvertUnityInitErrorToDPIAPError(error);
			if (OnSetupFailed != null) OnSetupFailed(iapBaseError);
		}

		/// <summary>
		/// Unity reasons without a case here all become Unknown.
		/// </summary>
		private InitializeIAPBaseError ConvertUnityInitErrorToDPIAPError(InitializationFailureReason error)
		{
			switch (error)
			{
				case InitializationFailureReason.AppNotKnown:
					return InitializeIAPBaseError.AppUnknown;
				case InitializationFailureReason.NoProductsAvailable:
					return InitializeIAPBaseError.NoIAPItems;
				case InitializationFailureReason.PurchasingUnavailable:
					return InitializeIAPBaseError.IAPDisabledOnDevice;
				default:
					return InitializeIAPBaseError.Unknown;
			}
		}

		/// <summary>
		/// Copies the receipt onto the item when one exists, then validates it. A failed check
		/// raises OnPurchasingFailed with SignatureInvalid; a passed check raises
		/// OnPurchasingSucceeded.
		/// </summary>
		public virtual PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseInfo)
		{
			Debug.Log("Processing Purchase for " + purchaseInfo.purchasedProduct.definition.id);
			var product = purchaseInfo.purchasedProduct;
			var productMetadata = product.metadata;
			var productDefinition = product.definition;
			var vendorData = new IAPVendorData(
				productMetadata.localizedTitle,
				productMetadata.localizedPriceString,
				productDefinition.type,
				productDefinition.storeSpecificId);
			if (product.hasReceipt) vendorData.SetReceipt(product.receipt);
			Debug.LogWarning("Validate: hasReceipt = " + product.hasReceipt);
			Debug.LogWarning("Product receipt = " + vendorData.Receipt);
			if (!ValidateReceipt(
					productDefinition.storeSpecificId,
					product.hasReceipt ? product.receipt : string.Empty,
					productDefinition.type))
			{
				IAPBaseLogger.Log("ProcessPurchase: " + vendorData.ID + " failed receipt validation");
				if (OnPurchasingFailed != null) OnPurchasingFailed(vendorData, IAPBasePurchaseError.SignatureInvalid);
				// Both paths return Complete, so Unity treats the transaction as finished whether
				// or not validation passed.
				return PurchaseProcessingResult.Complete;
			}

			if (OnPurchasingSucceeded != null) OnPurchasingSucceeded(vendorData);
			return PurchaseProcessingResult.Complete;
		}

		public virtual void OnPurchaseFailed(Product product, PurchaseFailureReason error)
		{
			var productMetadata = product.metadata;
			var productDefinition = product.definition;
			var vendorData = new IAPVendorData(
				productMetadata.localizedTitle,
				productMetadata.localizedPriceString,
				productDefinition.type,
				productDefinition.storeSpecificId);

			var purchaseError = ConvertUnityPurchaseErrorToDPIAPError(error);
			if (OnPurchasingFailed != null) OnPurchasingFailed(vendorData, purchaseError);
		}

		private IAPBasePurchaseError ConvertUnityPurchaseErrorToDPIAPError(PurchaseFailureReason error)
		{
			switch (error)
			{
				case PurchaseFailureReason.ExistingPurchasePending:
					return IAPBasePurchaseError.ExistingPurchasePending;
				case PurchaseFailureReason.DuplicateTransaction:
					return IAPBasePurchaseError.DuplicateTransaction;
				case PurchaseFailureReason.ProductUnavailable:
					return IAPBasePurchaseError.ItemUnavailable;
				case PurchaseFailureReason.Unknown:
					return IAPBasePurchaseError.Unknown;
				case PurchaseFailureReason.PurchasingUnavailable:
					return IAPBasePurchaseError.IAPUnavailable;
				case PurchaseFailureReason.SignatureInvalid:
					return IAPBasePurchaseError.SignatureInvalid;
				case PurchaseFailureReason.UserCancelled:
					return IAPBasePurchaseError.UserCancelled;
				case PurchaseFailureReason.PaymentDeclined:
					return IAPBasePurchaseError.PaymentDeclined;
				default:
					// Any failure reason not listed above throws rather than being mapped.
					throw new ArgumentOutOfRangeException("error", error, null);
			}
		}
	}
}
