/*
 * Receives the outcome of an unlock attempt, whether it failed or succeeded.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	/*Interface that any class needs to implemented to listen to one
	or more IAP events occurring in the IAPLockableUI */
	public interface IIAPLockListener
	{
		 void DoOnUnlockingFailed();
		 void DoOnUnlockingSucceeded();
	}
}
