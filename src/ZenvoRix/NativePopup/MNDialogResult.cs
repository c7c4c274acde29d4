/*
 * Results a native dialog can report, from yes or no to rating, reminding and closing.
 */
namespace ZenvoRix.NativePopup {
	public enum MNDialogResult {
		YES,
		NO,
		RATED,
		REMIND,
		DECLINED,
		CLOSED
	}
}
