/*
 * Starter view with a shop button and a toggle for an exclamation-point badge.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IStarterUI : IUIView
	{
		IUIButton ShopButton { get; }

		void DisplayExclamationPoint();
		void HideExclamationPoint();
	}
}
