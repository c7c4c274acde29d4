/*
 * Bridges console visibility to game input: a visible console turns input off through
 * TownGameSettings.ToggleInput, and hiding it turns input back on.
 */
using DRATEREX.Base.DPConsole;

namespace DRATEREX.Town.Core
{
	/// <summary>
	/// Disables the player's input while the console is visible.
	/// </summary>
	public class TownConsoleListener : IDPConsoleListener
	{
		void IDPConsoleListener.HandleOnConsoleToggled(bool isVisible)
		{
			TownGameSettings.ToggleInput(!isVisible);
		}
	}
}
