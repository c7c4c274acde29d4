/*
 * The shared framework's entry point: launches its utilities (language, test mode, settings) and
 * every module proxy found in the game (one per module key), once, then raises
 * OnUtilitiesAndModulesLaunched. IsOnScreen tells whether a module shows its own screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DRATEREX.Base.Data;
using DRATEREX.Base.Language;
using DRATEREX.Base.TestMode;

namespace DRATEREX.Base
{
	public class DPBase : MonoBehaviour
	{
		public event Action OnUtilitiesAndModulesLaunched;

		private static DPBase instance;

		public static DPBase Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("DPBase");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<DPBase>();
				}
				return instance;
			}
		}

		public static bool IsOnScreen
		{
			get { return instance != null && instance.modules.Any(module => module.IsModuleOnScreen()); }
		}

		public DPBaseRuntimeCoreData RuntimeCoreData { get { return runtimeCoreData; } }

		private readonly DPBaseRuntimeCoreData runtimeCoreData = new DPBaseData().GetRuntimeCoreData();
		private readonly List<IDPBaseModuleProxy> modules = new List<IDPBaseModuleProxy>();
		private bool launched;

		private IDPBaseModuleProxy GetModule(string key)
		{
			return modules.Find(module => module.GetModuleKey() == key);
		}

		public void LaunchUtilitiesAndModules()
		{
			if (!launched)
			{
				launched = true;
				DPBaseLanguageManager.Instance.Initialize();
				DPBaseTestMode.Instance.Initialize();

				foreach (Type type in AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly => assembly.GetTypes())
					.Where(type => typeof(IDPBaseModuleProxy).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && type.GetConstructor(Type.EmptyTypes) != null))
				{
					IDPBaseModuleProxy module = (IDPBaseModuleProxy)Activator.CreateInstance(type);
					if (GetModule(module.GetModuleKey()) == null)
					{
						modules.Add(module);
						Debug.Log("DPBase: launching module " + module.GetModuleKey());
						module.LoadAndInitializeModule();
					}
				}
			}

			if (OnUtilitiesAndModulesLaunched != null)
				OnUtilitiesAndModulesLaunched();
		}
	}
}
