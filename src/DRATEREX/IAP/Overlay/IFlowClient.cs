/*
 * Receives the overlay's startup milestones: UI loaded, module initialized with an A/B variant,
 * backend data taken from cache or downloaded, an unreachable server, and store setup success or
 * failure.
 */
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP.Overlay
{
	public interface IFlowClient
	{
		IDPBaseProxy DPBaseProxy{ get; }

		void DoUILoaded( IAPViews views );
		void DoModuleInitialized( ABTesting currentABTesting = ABTesting.None );
		void DoCachedBackendDataLoaded( IAPBackendData data );
		void DoCannotConnectBackendServer();
		void DoBackendDataDownloaded( IAPBackendData data );
		void DoIAPBaseSetupSucceeded( IAPBackendData data );
		void DoIAPBaseSetupFailed( InitializeIAPBaseError error );
	}
}
