/*
 * Localizes English text asynchronously and resolves the translated string through a promise.
 */
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay
{
	public interface ITranslator
	{
		IPromise<string> GetLocalizedText( string englishText );
	}
}
