/*
 * The four screen corners an element can be anchored to.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
	public enum AnchorPosition
	{
		TopLeft,
		TopRight,
		BottomRight,
		BottomLeft
	}
}
