using System;

namespace DRATEREX.IAP.Overlay.Data
{
	/// <summary>
	///     This class reflects everything that is needed to construct and style an item for an access point
	/// </summary>
	[Serializable]
	public class AccessPointConfig
	{
		public string ID;

		/// <summary>
		///     The number in the tile placement
		/// </summary>
		public int Placement;

		/// <summary>
		///     The size of the tile
		/// </summary>
		public string ItemSize;

		public LabelData Title;
		public LabelData Description;
		public ButtonData BuyButtonData;

		public string ImagePath;

		public string VideoPath;

		public StickerData Sticker;

		public ItemSize GetItemSize()
		{
			var typeResult = Data.ItemSize.Small;
			try
			{
				typeResult = (ItemSize) Enum.Parse(typeof(ItemSize), ItemSize);
			}
			catch (Exception e)
			{
			}

			return typeResult;
		}
	}
}
