/*
 * Why backend data failed to load; None, which is zero, means success.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	public enum LoadingError
	{
		None,
		CacheError,
		DifferentCacheVersion,
		CannotConnect
	}
}
