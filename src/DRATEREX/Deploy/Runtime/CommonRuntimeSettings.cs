/*
 * Keys for runtime settings: build and bundle versions, platform, IAP, overlay, ads, OBB and
 * licence-check values.
 */
namespace DRATEREX.Deploy.Runtime
{
	public enum CommonRuntimeSettings
	{
		VCSVersion,
		UnityVersion,
		BuildEnvironment,
		Platform,
		Plan,
		BundleVersion,
		BundleIdentifier,
		BundleVersionCode,
		IAPEnabled,
		OverlayMode,
		AdvertisementEnabled,
		OBBMode,
		OBBVersion,
		GoogleLVLKey,
		GoogleLVLMod,
		GoogleLVLExp,
		AndroidTargetSDK
	}
}
