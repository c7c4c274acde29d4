/*
 * Native message and yes/no dialogs. The dialog shows through the device; its answer comes back
 * through OnPopupClosed, which hands it to the caller's callback once.
 */
using System;
using UnityEngine;
using ZenvoRix.NativePopup;

namespace ZenvoRix
{
	public static class DPPopup
	{
		private static Action<MNDialogResult> pendingCallback;

		public static bool IsShowing { get { return pendingCallback != null; } }

		public static void DisplayMessage(string title, string message, string confirm, Action onClosed)
		{
			Show(title, message, "[" + confirm + "]", result => { if (onClosed != null) onClosed(); });
		}

		public static void DisplayDialog(string title, string message, string confirm, string deny, Action<bool> onClosed)
		{
			Show(title, message, "[" + confirm + "] [" + deny + "]", result => { if (onClosed != null) onClosed(result == MNDialogResult.YES); });
		}

		public static void OnPopupClosed(MNDialogResult result)
		{
			Action<MNDialogResult> callback = pendingCallback;
			pendingCallback = null;
			if (callback != null)
				callback(result);
		}

		private static void Show(string title, string message, string buttons, Action<MNDialogResult> callback)
		{
			pendingCallback = callback;
			Debug.Log("[popup] " + title + ": " + message + " " + buttons);
		}
	}
}
