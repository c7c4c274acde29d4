/*
 * Writes each IIAPListener callback to the Unity console: setup completion, the store UI opening
 * or closing, and the ID of each bought item.
 */
using DRATEREX.IAP;
using UnityEngine;

namespace DRATEREX.IAP
{
    public class IAPListenerSample : IIAPListener
    {
        #region IIAPListener

        public void DoSetupCompleted() => Debug.Log("IIAPListener Setup completed");
        public void DoToggleStoreUI(bool isOpen) => Debug.Log("IIAPListener Store Toggler : " + isOpen);
        public void DoItemBought(string ID) => Debug.Log("IIAPListener Item Bought : " + ID);

        #endregion
    }
}
