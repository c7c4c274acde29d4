/*
 * The framework's runtime data. Every DPBaseData hands out the same runtime core data, so a value
 * a module sets (such as its version) is seen by all readers for the rest of the run.
 */
using System;

namespace DRATEREX.Base.Data
{
	public class DPBaseData
	{
		private static readonly DPBaseRuntimeCoreData runtimeCoreData = new DPBaseRuntimeCoreData();

		public DPBaseRuntimeCoreData GetRuntimeCoreData()
		{
			return runtimeCoreData;
		}
	}

	[Serializable]
	public class DPBaseRuntimeCoreData
	{
		public IAPInformationData iapInformationData = new IAPInformationData();
	}

	/// <summary>
	/// The IAP module's versions and A/B group, and the Huawei payment settings (empty unless the
	/// build carries them).
	/// </summary>
	[Serializable]
	public class IAPInformationData
	{
		public string version = string.Empty;
		public string apiVersion = string.Empty;
		public string abTesting = string.Empty;
		public string huaweiCPID = string.Empty;
		public string huaweiAppID = string.Empty;
		public string huaweiPrivatePaymentKey = string.Empty;
		public string huaweiPublicPaymentKey = string.Empty;
	}
}
