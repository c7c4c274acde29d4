/*
 * Maps setup and purchase errors to English popup messages. When a message carries a code,
 * errorCode is the error's enum integer value; otherwise it stays -1. Callers put a prefix before
 * the code and insert it where "XXX" appears.
 */
using DRATEREX.IAP.Base;

namespace DRATEREX.IAP.Overlay
{
    public static class ErrorMessages
    {
        public const string InternetConnexionError = "We had an issue connecting to the internet, please check your connection and try again.";
        public const string InitializationErrorPrefix = "Init_";
        public const string PurchaseErrorPrefix = "Purch_";

        public static string GetEnglishMessage(InitializeIAPBaseError error, out int errorCode)
        {
            // -1 means no code is shown, and callers pass a null error text for it.
            errorCode = -1;

            switch (error)
            {
                case InitializeIAPBaseError.Unknown:
                case InitializeIAPBaseError.NoInternet:
                case InitializeIAPBaseError.NoIAPItems:
                case InitializeIAPBaseError.AppUnknown:
                    return InternetConnexionError;
                case InitializeIAPBaseError.None:
                case InitializeIAPBaseError.IAPDisabledOnDevice:
                    errorCode = (int)error;
                    // The "XXX" placeholder is replaced with the prefixed code by Popup.Display.
                    return "Error code: [XXX]. Please try again later or contact us with this code.";
                default:
                    // Any enum value not listed here throws, so new error values need a case.
                    throw new System.ArgumentOutOfRangeException("error", error, null);
            }
        }

        public static string GetEnglishMessage(IAPBasePurchaseError error, out int errorCode)
        {
            errorCode = -1;

            switch (error)
            {
                case IAPBasePurchaseError.StoreNotSetup:
                    return InternetConnexionError;
                case IAPBasePurchaseError.DuplicateTransaction:
                    // Some purchase errors have a fixed message and no code.
                    return "You already own this item, and it will be unlocked.";
                case IAPBasePurchaseError.ItemUnavailable:
                    return "This item is not currently available.";
                case IAPBasePurchaseError.ExistingPurchasePending:
                    return "This purchase could not be completed.";
                case IAPBasePurchaseError.UserCancelled:
                    return "Purchase has been cancelled.";
                case IAPBasePurchaseError.None:
                case IAPBasePurchaseError.Unknown:
                case IAPBasePurchaseError.IAPUnavailable:
                case IAPBasePurchaseError.SignatureInvalid:
                case IAPBasePurchaseError.PaymentDeclined:
                    errorCode = (int)error;
                    return "Error code: [XXX]. Please try again later or contact us with this code.";
                default:
                    throw new System.ArgumentOutOfRangeException("error", error, null);
            }
        }
    }
}
