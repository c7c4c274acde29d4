/*
 * Holds one string key per base framework module, and each value spells out the constant's own
 * name. Crosspromotion3 is a separate key from Crosspromotion.
 */
namespace DRATEREX.Base
{
	public static class DPBaseModuleKeys
	{
		public const string DPBase = "DPBase";
		public const string DPAdvertisement = "DPAdvertisement";
		public const string DPAnalytics = "DPAnalytics";
		public const string DPCrosspromotion = "DPCrosspromotion";
		public const string DPCrosspromotion3 = "DPCrosspromotion3";
		public const string DPIAP = "DPIAP";
		public const string DPInterstitial = "DPInterstitial";
		public const string DPGameProxy = "DPGameProxy";
	}
}
