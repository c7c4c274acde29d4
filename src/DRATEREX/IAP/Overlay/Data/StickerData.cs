/*
 * Serializable sticker settings: an enabled flag, a label and a background colour.
 */
using System;

namespace DRATEREX.IAP.Overlay.Data
{
	[Serializable]
	public class StickerData
	{
		public bool IsEnable;
		public LabelData LabelData;
		public Color BackgroudColor;
	}
}
