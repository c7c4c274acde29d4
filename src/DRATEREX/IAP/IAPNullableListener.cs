/*
 * Forwards each listener callback to the optional inner Listener and does nothing while it is
 * null, so callers can notify without a null check.
 */
namespace DRATEREX.IAP
{
    public class IAPNullableListener : IIAPListener
    {
        public IIAPListener Listener { private get; set; }

        public void DoSetupCompleted()
        {
            if(Listener != null) Listener.DoSetupCompleted();
        }

        public void DoToggleStoreUI(bool isOpen)
        {
            if (Listener != null) Listener.DoToggleStoreUI(isOpen);
        }

        public void DoItemBought(string id)
        {
            if(Listener != null) Listener.DoItemBought(id);
        }
    }
}
