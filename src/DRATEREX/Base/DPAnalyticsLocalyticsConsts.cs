/*
 * String values sent as analytics attribute values: boolean text, close, and an unset placeholder.
 */
namespace DRATEREX.Base
{
	public static class DPAnalyticsLocalyticsConsts
	{
		public const string NO_VALUE_SET = "No Value Set";
		public const string TRUE = "TRUE";
		public const string FALSE = "FALSE";
		public const string CLOSE = "CLOSE";
	}
}
