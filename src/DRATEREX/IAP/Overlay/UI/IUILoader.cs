/*
 * Loads the overlay's views asynchronously and resolves with IAPViews.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUILoader
	{	
		IPromise<IAPViews> LoadUI();
	}
}
