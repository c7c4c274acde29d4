/*
 * View lifecycle, plus toggling whether the user can interact with the view.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIView
	{
		void Show();		
		void Hide();
		void Initialize();
		
		void EnableInteraction();
		void DisableInteraction();
	}
}
