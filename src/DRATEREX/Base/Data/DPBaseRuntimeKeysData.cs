/*
 * Holds string keys for runtime settings, grouped by area: build info, base switches, in-app
 * purchase, advertisement, cross promotion, analytics and interstitial. Each setting is found by
 * the exact text of its value, not by the constant's name, so editing a value changes which
 * setting is read.
 */
namespace DRATEREX.Base.Data
{
	public static class DPBaseRuntimeKeysData
	{
		public const string commitID = "commitID";
		public const string platform = "platform";
		public const string planName = "planName";
		public const string buildEnvironment = "buildEnvironment";
		/// <summary>
		/// Base switches: these keys name settings that cut outgoing traffic, turn off the parents
		/// lock and force test mode on.
		/// </summary>
		public const string baseKillOutgoingTraffic = "baseKillOutgoingTraffic";
		public const string baseKillParentsLock = "baseKillParentsLock";
		public const string baseForceTestModeOn = "baseForceTestModeOn";
		public const string iapEnabled = "iapEnabled";
		public const string iapVersion = "iapVersion";
		public const string iapApiVersion = "iapApiVersion";
		public const string iapHuaweiAppID = "iapHuaweiAppID";
		public const string iapHuaweiCPID = "iapHuaweiCPID";
		public const string iapHuaweiPublicPaymentKey = "iapHuaweiPublicPaymentKey";
		public const string iapHuaweiPrivatePaymentKey = "iapHuaweiPrivatePaymentKey";

		public const string advertismentEnabled = "advertismentEnabled";
		public const string advertismentUseTestAds = "advertismentUseTestAds";
		public const string advertismentVersion = "advertismentVersion";

		/// <summary>
		/// These values spell crosspromotion with a lower-case p, unlike the constant names, while
		/// crossPromotionApiVersion and crossPromotionOverlayID keep the capital. Keep each string
		/// exactly as written.
		/// </summary>
		public const string crossPromotionEnabled = "crosspromotionEnabled";
		public const string crossPromotionVersion = "crosspromotionVersion";
		public const string crossPromotionApiVersion = "crossPromotionApiVersion";
		public const string crossPromotionOverlayID = "crossPromotionOverlayID";

		public const string crossPromotion3Enabled = "crosspromotion3Enabled";

		/// <summary>
		/// Analytics keys: one switch per service, a push notification switch for Localytics, and
		/// the key values each service is started with.
		/// </summary>
		public const string analyticsFlurryEnabled = "analyticsFlurryEnabled";
		public const string analyticsLocalyticsEnabled = "analyticsLocalyticsEnabled";
		public const string analyticsLocalyticsPushNotificationsEnabled = "analyticsLocalyticsPushNotificationsEnabled";
		public const string analyticsKeyFlurry = "analyticsKeyFlurry";
		public const string analyticsKeyLocalytics = "analyticsKeyLocalytics";

		public const string interstitialEnabled = "interstitialEnabled";
		public const string interstitialVersion = "interstitialVersion";
		public const string interstitialApiVersion = "interstitialApiVersion";
	}
}
