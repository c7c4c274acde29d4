/*
 * Serializable pair of reposition mode and alignment; the default is None mode with Bottom
 * alignment.
 */
using System;

namespace DRATEREX.Town.Core
{
	[Serializable]
	public struct ActionAreaLinkRepositionSettings
	{
		public ActionAreaLinkRepositionMode repositionMode;
		public ActionAreaLinkRepositionAlignment repositionAlignment;
	}
}
