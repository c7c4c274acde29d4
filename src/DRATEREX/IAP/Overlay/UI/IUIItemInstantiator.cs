/*
 * Factory that creates one IUIItem per call.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIItemInstantiator
	{
		IUIItem Instantiate();
	}
}
