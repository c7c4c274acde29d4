/*
 * Asynchronous lookup from English to localized text, with the same shape as ITranslator.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface ILocalizator
	{
		IPromise<string> GetLocalizedText( string englishText );
	}
}
