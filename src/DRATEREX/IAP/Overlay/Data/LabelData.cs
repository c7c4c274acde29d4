/*
 * Serializable text and its colour, used in buttons and stickers.
 */
using System;

namespace DRATEREX.IAP.Overlay.Data
{
	[Serializable]
	public class LabelData
	{
		public string Text;
		public Color TextColor;
	}
}
