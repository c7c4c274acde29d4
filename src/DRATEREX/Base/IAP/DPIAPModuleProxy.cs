/*
 * The IAP module as DPBase sees it (key DPIAP) and the framework as the IAP module sees it.
 * LoadAndInitializeModule starts IAP with a connector to the build's store and the Unity platform
 * services. The backend data the module asks for is the "iapData" text the framework serves, empty
 * when it has none (the module then reports it cannot reach its server).
 */
using DRATEREX.IAP;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.Unity;
using DRATEREX.IAP.Promises;
using DRATEREX.Base.ModulesDataServicers;
using UnityEngine;
using IAPModule = DRATEREX.IAP.IAP;

namespace DRATEREX.Base.IAP
{
	public class DPIAPModuleProxy : IDPBaseModuleProxy, IDPBaseProxy
	{
		private static IAPBaseConnector connector;

		private bool isModuleOnScreen;

		/// <summary>
		/// True once the module was started; before that the IAP calls have nothing to act on.
		/// </summary>
		public static bool IsModuleLoaded { get; private set; }

		/// <summary>
		/// True once the started module's store is set up.
		/// </summary>
		public static bool IsStoreSetUp
		{
			get { return connector != null && connector.IsSetup; }
		}

		#region IDPBaseModuleProxy

		public void LoadAndInitializeModule()
		{
			connector = new IAPBaseConnector();
			IAPModule.Initialize(this, connector, new UnityPlatformProvider());
			IsModuleLoaded = true;
		}

		public string GetModuleKey()
		{
			return DPBaseModuleKeys.DPIAP;
		}

		public bool IsModuleOnScreen()
		{
			return isModuleOnScreen;
		}

		#endregion

		#region IDPBaseProxy

		public void DoModuleInitialized()
		{
			DPLogger.Log(DPBaseModuleKeys.DPIAP + " module initialized");
		}

		public void SetBackendVersionRequested()
		{
			DPBase.Instance.RuntimeCoreData.iapInformationData.apiVersion = IAPModule.BackendVersion.ToString();
		}

		public void SetABTesting(ABTesting abTesting)
		{
			DPBase.Instance.RuntimeCoreData.iapInformationData.abTesting = abTesting.ToString();
		}

		public bool IsScreenBusy()
		{
			return DPBase.IsOnScreen;
		}

		public void SetModuleOnScreen(bool onScreen)
		{
			isModuleOnScreen = onScreen;
		}

		public IPromise<string> GetFetchedData()
		{
			var promise = new Promise<string>();
			TextAsset data = Resources.Load<TextAsset>(DPModulesDataServicesKeys.iapData);
			promise.Resolve(data != null ? data.text : string.Empty);
			return promise;
		}

		#endregion
	}
}
