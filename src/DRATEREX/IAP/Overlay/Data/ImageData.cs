/*
 * Pairs loaded image content, held as a plain object, with the URL it came from.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
	public class ImageData
	{
		public readonly object ImageContent;
		public readonly string ImageURL;

		public ImageData(object imageContent, string imageURL)
		{
			ImageContent = imageContent;
			ImageURL = imageURL;
		}
	}
}
