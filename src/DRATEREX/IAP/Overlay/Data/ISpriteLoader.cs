/*
 * Loads images by URL, either from disk resolving ImageData or from the web resolving nothing;
 * Unload frees the loaded content.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.Data
{
	public interface ISpriteLoader
	{	
		bool IsCached( string imageURL );
		
		IPromise<ImageData> LoadSpriteFromDisk( string imageURL );
		IPromise LoadSpriteFromWeb( string imageURL );
		
		void Unload( object imageContent );
	}
}
