/*
 * Whether the overlay shows in full or only on the settings page.
 */
namespace DRATEREX.Deploy.Runtime
{
	public enum OverlayMode
	{
		Full,
		SettingsPageOnly
	}
}
