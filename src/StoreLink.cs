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
		bool flag = false;
		if (DPApplicationLinkerManager.HasApplicationInstalled(game))
		{
			flag = DPApplicationLinkerManager.TryOpenApplication(game, 0);
		}

		if (!flag)
		{
			DPParentsLockManager.Show(unlocked => { if (unlocked) OnUnlockingSucceeded(); else OnUnlockingFailed(); }, false, false);
		}
	}
}
