/*
 * Top-level backend schema holding a version, the A/B test name, display settings and the item
 * list.
 */
using System;
using System.Linq;

namespace DRATEREX.IAP.Overlay.Data
{
	/// <summary>
	///     This class reflects the entire schema for IAPData of back end
	/// </summary>
	[Serializable]
	public class IAPBackendData
	{
		public int BackendVersion;
		public string ABTestingID;

		public bool ExclamationPointDisplayed;
		public Color BackgroundColor;

		public BackendItemData[] BackendItemDatas = new BackendItemData[0];


		/// <summary>
		/// Returns the first item whose ID matches, or null when none does.
		/// </summary>
		public BackendItemData GetItem(string id)
		{
			return BackendItemDatas.FirstOrDefault(itemBackendData => itemBackendData.ID == id);
		}

		/// <summary>
		/// Parses the ABTestingID string. A null or unknown name throws inside Enum.Parse, is
		/// swallowed, and yields ABTesting.None.
		/// </summary>
		public ABTesting GetABTestingType()
		{
			var typeResult = ABTesting.None;
			try
			{
				typeResult = (ABTesting) Enum.Parse(typeof(ABTesting), ABTestingID);
			}
			catch (Exception e)
			{
			}

			return typeResult;
		}
	}
}
