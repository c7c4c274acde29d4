/*
 * String keys naming each module's data set: crosspromotion, crosspromotion3, in-app purchases and
 * interstitials.
 */
namespace DRATEREX.Base.ModulesDataServicers
{
	public static class DPModulesDataServicesKeys
	{
		public const string crossPromotionData = "crosspromotionData";
		public const string crossPromotion3Data = "crosspromotion3Data";
		public const string iapData = "iapData";
		public const string interstitialData = "interstitialData";
	}
}
