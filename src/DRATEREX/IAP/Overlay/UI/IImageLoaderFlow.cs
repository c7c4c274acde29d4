/*
 * Loads images for a set of items, either immediately or in the background, and unloads them.
 */
using System.Collections.Generic;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IImageLoaderFlow
	{
		void LoadFromDiskAndWebImagesFor( IEnumerable< IUIItem > items );
		void UnloadImages();
		void LoadInBackgroundWebImagesFor(IEnumerable<IUIItem> items);
	}
}
