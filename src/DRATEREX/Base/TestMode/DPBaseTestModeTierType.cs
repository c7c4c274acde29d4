/*
 * Server tiers for test mode; Production is first, so it is the zero default.
 */
namespace DRATEREX.Base.TestMode
{
	public enum DPBaseTestModeTierType
	{
		Production,
		Preview,
		Staging,
	}
}
