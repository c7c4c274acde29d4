/*
 * The overlay's parental gate: the framework's parents lock, which answers whether the gate was
 * passed.
 */
using System;
using DPParentsLock;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class ParentLocker : IParentLocker
    {
        public void OpenUnlockable(Action<bool> onAgeVerificationResult)
        {
            DPParentsLockManager.Show(onAgeVerificationResult, false, false);
        }

        public void ForceClose()
        {
            DPParentsLockManager.Close();
        }
    }
}
