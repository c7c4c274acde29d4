/*
 * Describes one backend store item and the access point configs used to show it.
 */
using System;

namespace DRATEREX.IAP.Overlay.Data
{
	/// <summary>
	///     This class reflects the structure for Item for the back end.
	/// </summary>
	[Serializable]
	public class BackendItemData
	{
		//Unique identifier
		public string ID;

		public string ItemType;

		public string Price;

		public bool IsBought;

		public string[] BundleIncludedItems;

		public AccessPointConfig[] AccessPointConfigs = new AccessPointConfig[0];


		/// <summary>
		/// Scans every config without stopping early, so the last config with a matching ID wins.
		/// When nothing matches, it returns null.
		/// </summary>
		public AccessPointConfig GetAccessPointConfig(string accessPointID)
		{
			AccessPointConfig returnData = null;
			foreach (var accessPointConfig in AccessPointConfigs)
				if (accessPointConfig.ID == accessPointID)
					returnData = accessPointConfig;

			return returnData;
		}

		/// <summary>
		/// A null or unrecognised ItemType string makes Enum.Parse throw; the exception is
		/// swallowed and Consumable is returned.
		/// </summary>
		public ItemType GetItemType()
		{
			var typeResult = Data.ItemType.Consumable;
			try
			{
				typeResult = (ItemType) Enum.Parse(typeof(ItemType), ItemType);
			}
			catch (Exception e)
			{
			}

			return typeResult;
		}
	}
}
