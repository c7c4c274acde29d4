/*
 * Store view contract: close and restore buttons, separate pools for large and small item cards,
 * layout refresh, background colour, and indicators for loading, lost connection and video
 * playback.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IStoreUI : IUIView
	{
		bool OnScreen{ get; }
		IUIButton CloseButton{ get; }
		IUIButton RestoreButton{ get; }
		UIItemPool UILargeItemsPool{ get; }
		UIItemPool UISmallItemsPool{ get; }

		void UpdateLayout();

		//Sets the Background Image's color to the one desired
		Color BackgroundColor { set; }

		//UI
		void ShowNoInternetIndicator();
		void HideNoInternetIndicator();
		void ShowLoadingAnimation();
		void HideLoadingAnimation();
		void HideRestoreButton();
		void PlayVideo( string videoURL );
	}
}
