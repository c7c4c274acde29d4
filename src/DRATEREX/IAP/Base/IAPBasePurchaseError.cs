/*
 * Why a purchase failed; None is zero, so an unset value means no error.
 */
namespace DRATEREX.IAP.Base
{
	#pragma warning disable 414
	public enum IAPBasePurchaseError
	{
		None,
		Unknown,
		IAPUnavailable,
		ExistingPurchasePending,
		ItemUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		StoreNotSetup
	}
}
