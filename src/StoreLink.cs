/*
 * Opens a game directly when it is installed and launching it succeeds. Otherwise it shows the
 * parents lock, and only a successful unlock opens the store page for id; a failed unlock does
 * nothing.
 */
using DRATEREX.Town.Core;
using DPParentsLock;
using UnityEngine;

public class StoreLink : MonoBehaviour
{
	public string id;

	public string game;

	public void OnUnlocking()
	{
	}

	public void OnUnlockingFailed()
	{
	}

	public void OnUnlockingSucceeded()
	{
		DPApplicationLinkerManager.TryOpenAppstore(id);
	}

	public void GoToLink()
	{
		bool opened = false;
		if (DPApplicationLinkerManager.HasApplicationInstalled(game))
		{
			opened = DPApplicationLinkerManager.TryOpenApplication(game, 0);
		}

		if (!opened)
		{
			DPParentsLockManager.Show(unlocked => { if (unlocked) OnUnlockingSucceeded(); else OnUnlockingFailed(); }, false, false);
		}
	}
}
