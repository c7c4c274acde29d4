/*
 * Opens a parental gate that reports its age check as a bool; ForceClose dismisses it.
 */
using System;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IParentLocker
	{
		void OpenUnlockable( Action< bool > onAgeVerificationResult );
		void ForceClose();
	}
}
