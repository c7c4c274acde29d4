/*
 * A UI element with a click action and bound ButtonData.
 */
using System;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIButton : IUIElement
	{
		Action Click{ get; set; }
		ButtonData ButtonData { get; set; }
	}
}
