/*
 * Lets a tester step through every purchase error and every initialization error in turn, showing
 * each one's English message and prefixed error number in a popup so its localization can be
 * checked. A third button shows the internet connection error with no error code. Awake collects
 * the enum values and sets up Popup with the Unity displayer and translator, and the buttons
 * depend on that setup.
 */
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay;
using DRATEREX.IAP.Overlay.Unity;
using UnityEngine;

namespace DRATEREX.IAP
{
    public class PopupLocalizationTester : MonoBehaviour
    {
        IAPBasePurchaseError[] _iapBasePurchaseErrors;
        int                    _currentPurchaseError;

        InitializeIAPBaseError[] _initializeIAPBaseError;
        int                      _currentIntializationError;

        void Awake()
        {
            // The enum values are cached once so each button press only indexes into an array.
            _iapBasePurchaseErrors  = (IAPBasePurchaseError[]) typeof(IAPBasePurchaseError).GetEnumValues();
            _initializeIAPBaseError = (InitializeIAPBaseError[]) typeof(InitializeIAPBaseError).GetEnumValues();
            
            Popup.SetUp(new PopupDisplayer(), new UnityTranslator());
        }
        
        void OnGUI()
        {
            if (GUI.Button(new Rect(0f, 0f, 400, 100), "Next Purchase Error"))
            {
                var errorMessage = ErrorMessages.GetEnglishMessage(_iapBasePurchaseErrors[_currentPurchaseError], out var errorNumber);
                Popup.Display(errorMessage, ErrorMessages.PurchaseErrorPrefix + errorNumber.ToString());
                
                // The index wraps back to 0 after the last value; with five errors, the presses
                // show indices 0, 1, 2, 3, 4 and then 0 again.
                _currentPurchaseError++;

                if (_currentPurchaseError == _iapBasePurchaseErrors.Length)
                    _currentPurchaseError = 0;
            }
            
            if (GUI.Button(new Rect(400, 0, 400, 100), "Next Initialization Error"))
            {
                var errorMessage = ErrorMessages.GetEnglishMessage(_initializeIAPBaseError[_currentIntializationError], out var errorNumber);
                Popup.Display(errorMessage, ErrorMessages.InitializationErrorPrefix + errorNumber);

                // This is the same wrap-around cycling as the purchase errors, run over the
                // initialization error values.
                _currentIntializationError++;

                if (_currentIntializationError == _initializeIAPBaseError.Length)
                    _currentIntializationError = 0;
            }
            
            if (GUI.Button(new Rect(800, 0, 400, 100), "Internet Connexion Error"))
            {
                // The second argument is null, so no error code is passed for this popup.
                Popup.Display(ErrorMessages.InternetConnexionError, null);
            }
        }
    }
}
