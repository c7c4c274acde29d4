/*
 * UI text element whose content is set through LabelData.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUILabel : IUIElement
	{
		LabelData LabelData { get; set; }

	}
}
