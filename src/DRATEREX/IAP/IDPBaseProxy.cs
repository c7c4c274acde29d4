/*
 * Host callbacks for the IAP module: initialization, A/B variant, screen state, and an
 * asynchronous fetched-data string.
 */
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP
{
	public interface IDPBaseProxy
	{
		void DoModuleInitialized();
		void SetBackendVersionRequested();
		void SetABTesting(ABTesting abTesting);
		bool IsScreenBusy();
		void SetModuleOnScreen(bool onScreen);
		IPromise<string> GetFetchedData();
	}
}
