/*
 * UI sticker element whose content is set through StickerData.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUISticker : IUIElement
	{
		StickerData StickerData { get; set; }
	}
}
