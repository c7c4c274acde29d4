/*
 * Shows popups with translated text through an injected displayer and translator. SetUp must run
 * before Display, since both are read from static fields.
 */
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay
{
    public static class Popup
    {
        private static IPopupDisplayer _popupDisplayer;
        private static ITranslator _translator;

        public static void SetUp(IPopupDisplayer popupDisplayer, ITranslator translator)
        {
            _popupDisplayer = popupDisplayer;
            _translator = translator;
        }

        public static void Display(string message, string error = null)
        {
            Logger.Log("Display popup message : " + message);
            if (error != null)
                Logger.Log("...and error : " + error);

            // Both texts are translated together; the array order makes index 0 the message and
            // index 1 the button label.
            Promise<string>.All(new[]
                {
                    _translator.GetLocalizedText(message),
                    _translator.GetLocalizedText("OK")
                })
                .Then(translations =>
                    {
                        var messages = translations as IList<string> ?? translations.ToList();
                        // The error text replaces the "XXX" placeholder in the translated message,
                        // so the translation has to keep that placeholder.
                        var popupMessage = error != null ? messages.ElementAt(0).Replace("XXX", error) : messages.ElementAt(0);
                        _popupDisplayer.Display(popupMessage, messages.ElementAt(1));
                    });
        }
    }
}
