/*
 * Runtime core data of the framework, read from the build's runtime settings.
 */
using DRATEREX.Deploy.Runtime;

namespace DRATEREX.Base.Data
{
	public class IAPInformationData
	{
		public string version;
		public string apiVersion;
		public string abTesting;
		public string huaweiAppID;
		public string huaweiCPID;
		public string huaweiPublicPaymentKey;
		public string huaweiPrivatePaymentKey;
	}

	public class DPBaseRuntimeCoreData
	{
		public IAPInformationData iapInformationData = new IAPInformationData();
	}

	public class DPBaseData
	{
		public DPBaseRuntimeCoreData GetRuntimeCoreData()
		{
			DPBaseRuntimeCoreData data = new DPBaseRuntimeCoreData();
			IRuntimeSettingsLoader loader = BuildChecker.Loader;
			loader.GetValue(DPBaseRuntimeKeysData.iapHuaweiAppID, out data.iapInformationData.huaweiAppID);
			loader.GetValue(DPBaseRuntimeKeysData.iapHuaweiCPID, out data.iapInformationData.huaweiCPID);
			loader.GetValue(DPBaseRuntimeKeysData.iapHuaweiPublicPaymentKey, out data.iapInformationData.huaweiPublicPaymentKey);
			loader.GetValue(DPBaseRuntimeKeysData.iapHuaweiPrivatePaymentKey, out data.iapInformationData.huaweiPrivatePaymentKey);
			return data;
		}
	}
}
