/*
 * TEMPORARY (branch iap): the least of DPBase that the IAP module compiles and starts against. The
 * lead's DPBase replaces this file at merge. DPBase finds every IDPBaseModuleProxy type, creates
 * each once and calls its LoadAndInitializeModule, then raises OnUtilitiesAndModulesLaunched;
 * IsOnScreen is true while any module says it is on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Base.Data;

namespace DRATEREX.Base
{
	public class DPBase
	{
		private static DPBase instance;

		private readonly List<IDPBaseModuleProxy> modules = new List<IDPBaseModuleProxy>();

		public event Action OnUtilitiesAndModulesLaunched;

		public static DPBase Instance
		{
			get { return instance ?? (instance = new DPBase()); }
		}

		public static bool IsOnScreen
		{
			get { return Instance.modules.Any(module => module.IsModuleOnScreen()); }
		}

		public DPBaseRuntimeCoreData RuntimeCoreData
		{
			get { return new DPBaseData().GetRuntimeCoreData(); }
		}

		public void LaunchUtilitiesAndModules()
		{
			if (modules.Count == 0)
			{
				foreach (Type type in typeof(DPBase).Assembly.GetTypes()
					.Where(t => typeof(IDPBaseModuleProxy).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract))
				{
					var module = (IDPBaseModuleProxy)Activator.CreateInstance(type);
					modules.Add(module);
					module.LoadAndInitializeModule();
				}
			}

			if (OnUtilitiesAndModulesLaunched != null) OnUtilitiesAndModulesLaunched();
		}
	}
}
