/*
 * Serializable RGB colour made of three floats, with no alpha channel.
 */
using System;

namespace DRATEREX.IAP.Overlay.Data
{
	[Serializable]
	public struct Color
	{
		public float r;
		public float g;
		public float b;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}
}
