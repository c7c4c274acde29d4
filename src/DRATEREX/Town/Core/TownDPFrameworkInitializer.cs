/*
 * Boots the shared framework once per request. It waits for any running TownLoader process to
 * finish, pauses the loader and launches DPBase utilities and modules. A coroutine then polls the
 * cross-promotion and shop state against a single one-second budget, after which DPStarter is
 * released when present. Finally the loader resumes and the stored completion callback runs. Each
 * stage unhooks its own event handler before moving on, so a later event cannot rerun an earlier
 * stage.
 */
using System;

using UnityEngine;

using DRATEREX.Base;
using DRATEREX.Starter2;

namespace DRATEREX.Town.Core
{
	public class TownDPFrameworkInitializer : MonoBehaviour
	{
		/// <summary>
		/// Method to call when the framework is initialized.
		/// </summary>
		private Action InitializeDelegate;

		/// <summary>
		/// Time to wait for CP and Shop.
		/// </summary>
		private const float waitingTime = 1.0f;

		/// <summary>
		/// Shared by both waiting loops in WaitForCPAndIAP, so the one second is a total budget for
		/// both waits, not one second per wait.
		/// </summary>
		private float timer;

		/// <summary>
		/// Initializes the DPBase framework.
		/// </summary>
		/// <param name="completeDelegate">Method to call when done.</param>
		public void LoadFramework(Action completeDelegate)
		{
			// A non-null delegate means a load is already running; a second call is ignored and
			// its callback is never stored or invoked.
			if (InitializeDelegate == null)
			{
				InitializeDelegate = completeDelegate;

				timer = waitingTime;

				// load will be called after previous load process is done
				LoadDPBase();
			}
		}

		/// <summary>
		/// Let DPBase do its job.
		/// </summary>
		private void LoadDPBase()
		{
			if (TownLoader.IsLoading())
			{
				TownLoader.OnLoadProcessComplete += LaunchUtilitiesAndModules;
			}
			else
			{
				LaunchUtilitiesAndModules();
			}
		}

		/// <summary>
		/// Launches the utilities and modules.
		/// </summary>
		private void LaunchUtilitiesAndModules()
		{
			// Paused here and resumed only in OnInitializeEnd, so the loader stays halted for the
			// whole module launch, wait and starter release.
			TownLoader.Pause();

			TownLoader.OnLoadProcessComplete -= LaunchUtilitiesAndModules;

			DPBase.Instance.OnUtilitiesAndModulesLaunched += OnUtilitiesAndModulesLaunched;
			DPBase.Instance.LaunchUtilitiesAndModules();
		}

		/// <summary>
		/// Called when utilities and modules launched.
		/// </summary>
		private void OnUtilitiesAndModulesLaunched()
		{
			DPBase.Instance.OnUtilitiesAndModulesLaunched -= OnUtilitiesAndModulesLaunched;

			StartCoroutine(WaitForCPAndIAP());
		}

		/// <summary>
		/// [In a coroutine] Waits for DRATEREX.CrossPromotion and IAP shop to be loaded.
		/// </summary>
		/// <returns>The waiting coroutine.</returns>
        private System.Collections.IEnumerator WaitForCPAndIAP()
        {
			// Each frame subtracts the frame time from timer; e.g. at 60 fps about 60 frames pass
			// before timer reaches zero and this loop and the next one end whatever their
			// conditions say.
			while (!CrossPromotion.CPManager.IsAllModuleLoaded() && timer > 0.0f)
			{
				timer -= Time.deltaTime;
				yield return null;
			}

			yield return null;

			while (IAPManager.IsShopLoading() && timer > 0.0f)
			{
				timer -= Time.deltaTime;
				yield return null;
			}

			ReleaseStarter();
        }

		/// <summary>
		/// Releases the starter.
		/// </summary>
		private void ReleaseStarter()
		{
			if (DPStarter.IsPresent)
			{
				// Removing before adding keeps OnInitializeEnd from being subscribed twice if this
				// path runs more than once.
				DPStarter.Instance.OnReleaseComplete -= OnInitializeEnd;
				DPStarter.Instance.OnReleaseComplete += OnInitializeEnd;
				DPStarter.Instance.Release();
			}
			else
			{
				OnInitializeEnd();
			}
		}

		/// <summary>
		/// Calls the initialize delegate.
		/// </summary>
		private void OnInitializeEnd()
		{
			if (DPStarter.Instance != null)
				DPStarter.Instance.OnReleaseComplete -= OnInitializeEnd;
			TownLoader.Resume();

			// ok done
			if (InitializeDelegate != null)
			{
				InitializeDelegate();
				// Cleared only after the call, so a LoadFramework call made from inside the
				// callback is still ignored, while any call after it starts a new load.
				InitializeDelegate = null;
			}
		}
	}
}
