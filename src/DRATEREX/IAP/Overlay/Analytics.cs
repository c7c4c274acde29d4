/*
 * Sends the store overlay's analytics events through one shared IAnalyticEventLogger. Initialize
 * must be called first, because every Log method reads the logger through a property that throws
 * while none is set. Each LogEvent call adds the current ABTestingID, so that field should be set
 * before logging. The Localytics status goes through a separate logger method with its own keys.
 */
using System.Collections.Generic;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay
{
	public static class Analytics
	{
		private static IAnalyticEventLogger _analyticEventLogger;

		/// <summary>
		/// Shared by every event; unless it is assigned, events report the enum's default value.
		/// </summary>
		public static ABTesting ABTestingID;

		public static void Initialize(IAnalyticEventLogger eventLogger)
		{
			_analyticEventLogger = eventLogger;
		}

		/// <summary>
		/// Throws a plain Exception rather than returning null, so a missing Initialize call fails
		/// at the first logged event.
		/// </summary>
		private static IAnalyticEventLogger AnalyticEventLogger =>
			_analyticEventLogger ?? throw new System.Exception("You need to initialize Analytics with an eventLogger.");

		public static void Log_Enter(string accessID)
		{
			AnalyticEventLogger.LogEvent(AnalyticEvents.EnterEvent,
				new Dictionary<string, string>
				{
					{AnalyticEvents.AccessIDParam, accessID},
					{AnalyticEvents.ABTestingParam, ABTestingID.ToString()}
				});
		}

		/// <summary>
		/// The tap events differ only in their event name; each sends the product ID, the tile
		/// position as text and the A/B value.
		/// </summary>
		public static void Log_BigBuyTap(string productID, int productPosition)
		{
			AnalyticEventLogger.LogEvent(AnalyticEvents.BigBuyTapEvent,
				new Dictionary<string, string>
				{
					{AnalyticEvents.ProductIDParam, productID},
					{AnalyticEvents.TileIDParam, productPosition.ToString()},
					{AnalyticEvents.ABTestingParam, ABTestingID.ToString()}
				});
		}

		public static void Log_SmallBuyTap(string productID, int productPosition)
		{
			AnalyticEventLogger.LogEvent(AnalyticEvents.SmallBuyTapEvent,
				new Dictionary<string, string>
				{
					{AnalyticEvents.ProductIDParam, productID},
					{AnalyticEvents.TileIDParam, productPosition.ToString()},
					{AnalyticEvents.ABTestingParam, ABTestingID.ToString()}
				});
		}

		public static void Log_BigVideoTap(string productID, int productPosition)
		{
			AnalyticEventLogger.LogEvent(AnalyticEvents.BigVideoTapEvent,
				new Dictionary<string, string>
				{
					{AnalyticEvents.ProductIDParam, productID},
					{AnalyticEvents.TileIDParam, productPosition.ToString()},
					{AnalyticEvents.ABTestingParam, ABTestingID.ToString()}
				});
		}

		public static void Log_SmallVideoTap(string productID, int productPosition)
		{
			AnalyticEventLogger.LogEvent(AnalyticEvents.SmallVideoTapEvent,
				new Dictionary<string, string>
				{
					{AnalyticEvents.ProductIDParam, productID},
					{AnalyticEvents.TileIDParam, productPosition.ToString()},
					{AnalyticEvents.ABTestingParam, ABTestingID.ToString()}
				});
		}

		public static void Log_PurchaseScreenShown()
		{
			AnalyticEventLogger.LogEvent(AnalyticEvents.PurchaseScreenShownEvent,
				new Dictionary<string, string>
				{
					{AnalyticEvents.ABTestingParam, ABTestingID.ToString()}
				});
		}

		/// <summary>
		/// A failure is reported through ConvertToFlurryValue. Calling Log_PurchaseResult(false)
		/// without an error therefore sends Purchase = "NONE", while a success sends "SUCCESS" and
		/// ignores the error argument.
		/// </summary>
		public static void Log_PurchaseResult(bool successed,
			IAPBasePurchaseError error = IAPBasePurchaseError.None)
		{
			AnalyticEventLogger.LogEvent(AnalyticEvents.PurchaseResultEvent,
				new Dictionary<string, string>
				{
					{
						AnalyticEvents.PurchaseStatusParam,
						successed ? AnalyticEvents.SuccessValue : AnalyticEvents.ConvertToFlurryValue(error)
					},
					{AnalyticEvents.ABTestingParam, ABTestingID.ToString()}
				});
		}
		
		/// <summary>
		/// Sends only the item ID and SUCCESS or FAIL, with no A/B value.
		/// </summary>
		public static void Log_LocalyticsPurchaseStatus(string itemId, bool successed)
		{
			AnalyticEventLogger.LogEventLocalytics(AnalyticEvents.LocalyticsPurchaseStatus,
				new Dictionary<string, string>
				{
					{AnalyticEvents.LocalyticsItemId, itemId},
					{AnalyticEvents.LocalyticsStatus, successed ? AnalyticEvents.LocalyticsStatusSuccess : AnalyticEvents.LocalyticsStatusFail}
				});
		}
	}
}
