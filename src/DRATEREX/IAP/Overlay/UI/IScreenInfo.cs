/*
 * Screen queries: whether something covers the screen and whether it is landscape.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IScreenInfo
	{
		bool IsScreenCovered();
		bool IsLandscape();
	}
}
