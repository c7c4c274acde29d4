/*
 * Contract for a module proxy that loads and initializes the module, reports its key and whether
 * it is on screen.
 */
using UnityEngine;

namespace DRATEREX.Base
{
	public interface IDPBaseModuleProxy {
		void LoadAndInitializeModule();
		string GetModuleKey();
		bool IsModuleOnScreen();
	}
}
