/*
 * Shows the overlay's messages in the framework's popup, with one button and no title.
 */
using ZenvoRix;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class PopupDisplayer : IPopupDisplayer
    {
        public void Display(string message, string buttonText)
        {
            DPPopup.DisplayMessage(string.Empty, message, buttonText, null);
        }
    }
}
