/*
 * Holds the analytics event names, parameter keys and status values, and turns purchase errors
 * into the uppercase labels sent as the purchase status.
 */
using System;

namespace DRATEREX.IAP.Overlay
{
	public static class AnalyticEvents
	{
		/// <summary>
		/// Key added to every event logged by Analytics.LogEvent, carrying the current ABTesting
		/// value.
		/// </summary>
		public const string ABTestingParam = "ABTesting";

		public const string EnterEvent = "IAP_Enter";
		public const string AccessIDParam = "AccessID";

		public const string BigBuyTapEvent = "IAP_BigBuyTap";
		public const string SmallBuyTapEvent = "IAP_SmallBuyTap";

		public const string BigVideoTapEvent = "IAP_BigVideoTap";
		public const string SmallVideoTapEvent = "IAP_SmallVideoTap";

		public const string ProductIDParam = "ProductID";
		/// <summary>
		/// Carries the item's tile position, sent as a decimal string.
		/// </summary>
		public const string TileIDParam = "TileID";


		public const string PurchaseScreenShownEvent = "IAP_PurchaseScreenShown";

		public const string PurchaseResultEvent = "IAP_PurchaseResult";

		public const string PurchaseStatusParam = "Purchase";
		public const string SuccessValue = "SUCCESS";

		/// <summary>
		/// These names go to LogEventLocalytics rather than LogEvent.
		/// </summary>
		public const string LocalyticsPurchaseStatus = "IAP Purchase Status";
		public const string LocalyticsItemId = "Item Id";
		public const string LocalyticsStatus = "Status";
		public const string LocalyticsStatusSuccess = "SUCCESS";
		public const string LocalyticsStatusFail = "FAIL";

		/// <summary>
		/// Maps each IAPBasePurchaseError to a fixed label. Some labels differ from the enum name:
		/// ExistingPurchasePending becomes "CURRENTLY BUYING" and DuplicateTransaction becomes
		/// "ALREADY BOUGHT". A value not listed throws ArgumentOutOfRangeException.
		/// </summary>
		public static string ConvertToFlurryValue(Base.IAPBasePurchaseError error)
		{
			switch (error)
			{
				case DRATEREX.IAP.Base.IAPBasePurchaseError.None:
					return "NONE";
				case DRATEREX.IAP.Base.IAPBasePurchaseError.Unknown:
					return "UNKNOWN";
				case DRATEREX.IAP.Base.IAPBasePurchaseError.IAPUnavailable:
					return "IAP UNAVAILABLE";
				case DRATEREX.IAP.Base.IAPBasePurchaseError.ExistingPurchasePending:
					return "CURRENTLY BUYING";
				case DRATEREX.IAP.Base.IAPBasePurchaseError.ItemUnavailable:
					return "ITEM UNAVAILABLE";
				case DRATEREX.IAP.Base.IAPBasePurchaseError.SignatureInvalid:
					return "SIGNATURE INVALID";
				case DRATEREX.IAP.Base.IAPBasePurchaseError.UserCancelled:
					return "USER CANCELLED";
				case DRATEREX.IAP.Base.IAPBasePurchaseError.PaymentDeclined:
					return "PAYMENT DECLINED";
				case DRATEREX.IAP.Base.IAPBasePurchaseError.DuplicateTransaction:
					return "ALREADY BOUGHT";
				case DRATEREX.IAP.Base.IAPBasePurchaseError.StoreNotSetup:
					return "STORE NOT SETUP";
				default:
					throw new ArgumentOutOfRangeException("error", error, null);
			}
		}
	}
}
