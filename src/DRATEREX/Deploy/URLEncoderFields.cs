/*
 * Identifies deployment settings fields for Android, iOS, purchases and licensing. Declaration
 * order fixes each field's integer value.
 */
namespace DRATEREX.Deploy
{
	public enum URLEncoderFields
	{
		AndroidOBBMode,
		AndroidKeyAlias,
		AndroidOBBExcludes,
		AndroidVersion,
		iOSLanguages,
		SettingsVersion,
		IAPModes,
		GoogleLVL,
		OBBVersion,
		GoogleLVLMod,
		GoogleLVLExp,
		Android360AppKey,
		Android360AppID,
		AndroidHuaweiDrmKey,
		AndroidHuaweiDrmID,
	}
}
