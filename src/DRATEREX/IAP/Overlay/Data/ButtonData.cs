/*
 * Serializable text label and background colour for a buy button.
 */
using System;

namespace DRATEREX.IAP.Overlay.Data
{
	[Serializable]
	public class ButtonData
	{
		public LabelData LabelData;
		public Color BackgroundColor;
	}
}
