/*
 * Receives messages from the vendor's native purchase plug-in and raises them again as C# events.
 * The HW-prefixed private methods have no C# callers and are marked UsedImplicitly, so they must
 * keep their names and single string parameter. Each one passes its message to the matching event,
 * and Initialize keeps the receiving object alive across scene loads.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
    public class HuaweiIAP : MonoBehaviour
    {
        public event System.Action<string> OnSDKInitialized;
        public event System.Action<string> OnSDKInitializeFailed;
        
        public event System.Action<string> OnPurchaseSuccess;
        public event System.Action<string> OnPurchaseFailed;
        
        public void Initialize()
        {
            // Without this the receiver would be destroyed on the next scene load, and later
            // plug-in messages would find no target.
            DontDestroyOnLoad(gameObject);
        }
        
        [UsedImplicitly]
        private void HWShowLog(string message)
        {
            // Plug-in log text is only logged, never raised as an event.
            IAPBaseLogger.Log($"{GetType().Name}: {message}");
        }
        
        [UsedImplicitly]
        private void HWSDKInitialized(string message)
        {
            SendEvent(OnSDKInitialized, message);
        }

        [UsedImplicitly]
        private void HWSDKInitializeFailed(string message)
        {
            SendEvent(OnSDKInitializeFailed, message);
        }

        [UsedImplicitly]
        private void HWPurchaseSuccess(string message)
        {
            SendEvent(OnPurchaseSuccess, message);
        }

        [UsedImplicitly]
        private void HWPurchaseFailed(string message)
        {
            SendEvent(OnPurchaseFailed, message);
        }

        private static void SendEvent(System.Action<string> action, string message)
        {
            // The null check lets a message arrive before anyone subscribes; the message is then
            // dropped.
            action?.Invoke(message);
        }
    }
}
