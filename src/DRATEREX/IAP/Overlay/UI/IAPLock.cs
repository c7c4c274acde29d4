/*
 * Gates an action behind the parent locker's check. OpenLock disables the view and asks the
 * locker; its boolean result re-enables the view and tells the listener whether unlocking
 * succeeded. The view and listener must be assigned before OpenLock and cannot be reassigned while
 * the lock is open.
 */
using JetBrains.Annotations;
using DRATEREX.IAP.Overlay.UI.Exception;

namespace DRATEREX.IAP.Overlay.UI
{
    public class IAPLock
    { 
        private readonly IParentLocker _parentLocker;

        private bool _lockOpened;
        private IUIView _uiView;
        private IIAPLockListener _iapLockListener;

        public IAPLock(IParentLocker parentLocker)
		{
            _parentLocker = parentLocker;
		}

        public IUIView UIView { set { if(!_lockOpened) _uiView = value; else throw new LockedOpenException();  } }
        public IIAPLockListener IAPLockListener { set { if (!_lockOpened) _iapLockListener = value; else throw new LockedOpenException(); } }

		public void OpenLock()
		{
            _lockOpened = true;
            _uiView.DisableInteraction();
            _parentLocker.OpenUnlockable(OnAgeVerificationResult);
		}

        /// <summary>
        /// false leads to DoUnlockingFailed and true leads to DoUnlockingSucceeded.
        /// </summary>
        private void OnAgeVerificationResult(bool result)
        {
            if (result == false)
            {
                DoUnlockingFailed();
            }
            else
            {
                DoUnlockingSucceeded();
            }
        }

        public void DoUnlockingFailed()
        {
            _uiView.EnableInteraction();
            _iapLockListener.DoOnUnlockingFailed();
            // The open flag is cleared last, after the listener has been notified.
            _lockOpened = false;
        }

        public void DoUnlockingSucceeded()
        {
            _uiView.EnableInteraction();
            _iapLockListener.DoOnUnlockingSucceeded();
            _lockOpened = false;
        }

        public void ForceClose()
        {
            _uiView.EnableInteraction();
            _parentLocker.ForceClose();
        }
    }
}
