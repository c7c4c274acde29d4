/*
 * One store item card: ID, size, labels, buy and video buttons, image, sticker, greyed-out state
 * and a write-only placement, plus Recycle.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIItem : IUIElement
	{
		string ID{ get; set; }
		ItemSize ItemSize { get; } 

		IUILabel Title { get; }
		IUILabel Description { get; }
		IUIButton BuyButton { get; }
		IUIButton VideoButton { get; }
		IUIImage Image { get; }
		IUISticker Sticker { get; }
		bool GreyedOut { get; set; }

		ItemPlacement Placement { set; } 

		void Recycle();
		void ShowVideoButton();
	}
}
