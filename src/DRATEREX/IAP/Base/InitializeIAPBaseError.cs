/*
 * Reasons store setup can fail, delivered through OnSetupFailed; None is zero.
 */
namespace DRATEREX.IAP.Base
{
	public enum InitializeIAPBaseError
	{
		None,
		Unknown,
		NoInternet,
		IAPDisabledOnDevice,
		NoIAPItems,
		AppUnknown
	}
}
