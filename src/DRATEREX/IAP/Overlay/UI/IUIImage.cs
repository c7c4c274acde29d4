/*
 * Image element holding a URL and its loaded content, with notices when loading starts and ends.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIImage : IUIElement
	{
		string ImageURL{ get; set; } 
		object ImageContent{ get; set; }

		void InformLoadStarted();
		void InformLoadEnded();
	}
}
