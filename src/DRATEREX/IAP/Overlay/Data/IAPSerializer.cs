using System;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
	public static class IAPSerializer
	{
		/// <summary>
		///     Grab the version without any exceptions thrown. Will return 0 for any failure.
		/// </summary>
		/// <param name="jsonText"></param>
		/// <returns></returns>
		public static int GetBackendVersion(string jsonText)
		{
			var versionNumber = 0;
			try
			{
				var description = JsonUtility.FromJson<IAPBackendData>(jsonText);
				versionNumber = description.BackendVersion;
			}
			catch (Exception e)
			{
				Logger.Log("Failed to get backend version " + e);
			}

			return versionNumber;
		}

		public static string ConvertToJson(IAPBackendData data)
		{
			var returnData = string.Empty;
			try
			{
				returnData = JsonUtility.ToJson(data);
			}
			catch (Exception e)
			{
				throw new FailedJSONConversionException(e.Message);
			}

			return returnData;
		}

		public static IAPBackendData ConvertToIAPData(string jsonText)
		{
			IAPBackendData data;
			try
			{
				data = JsonUtility.FromJson<IAPBackendData>(jsonText);
				EnsureArraysNotNull(data);
			}
			catch (Exception e)
			{
				Logger.Log("Conversion of json IAPData to IAPBackendData object failed.\n" + e.Message + "\n" +
					e.StackTrace);
				throw new FailedJSONConversionException(e.Message);
			}

			return data;
		}

		//In case the JSON doesn't have all the values needed for a valid object, we need to at least recreate the arrays
		private static void EnsureArraysNotNull(IAPBackendData data)
		{
			if (data.BackendItemDatas == null) data.BackendItemDatas = new BackendItemData[0];

			foreach (var backendItemData in data.BackendItemDatas)
				if (backendItemData.AccessPointConfigs == null)
					backendItemData.AccessPointConfigs = new AccessPointConfig[0];
		}
	}
}
