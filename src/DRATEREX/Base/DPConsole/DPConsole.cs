/*
 * The framework's debug console: listeners hear when it shows or hides.
 */
using System.Collections.Generic;

namespace DRATEREX.Base.DPConsole
{
	public interface IDPConsoleListener
	{
		void HandleOnConsoleToggled(bool isVisible);
	}

	public static class DPConsole
	{
		private static readonly List<IDPConsoleListener> listeners = new List<IDPConsoleListener>();

		public static void RegisterListener(IDPConsoleListener listener)
		{
			if (!listeners.Contains(listener))
				listeners.Add(listener);
		}

		public static void Toggle(bool visible)
		{
			foreach (IDPConsoleListener listener in listeners.ToArray())
				listener.HandleOnConsoleToggled(visible);
		}
	}
}
