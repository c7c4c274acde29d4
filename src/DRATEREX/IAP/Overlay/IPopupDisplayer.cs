/*
 * Shows a popup with the given message and a single labelled button.
 */
namespace DRATEREX.IAP.Overlay
{
	public interface IPopupDisplayer
	{
		void Display( string message, string buttonText );
	}
}
