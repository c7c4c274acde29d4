/*
 * Pairs loaded backend data with a LoadingError; both are fixed at construction.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	public class BackendDataLoadingResult
	{
		public readonly IAPBackendData BackendData = null;
		public readonly LoadingError LoadingError = LoadingError.None;

		public BackendDataLoadingResult(IAPBackendData backendData, LoadingError loadingError)
		{
			this.BackendData = backendData;
			this.LoadingError = loadingError;
		}
	}
}
