/*
 * Immutable pair of float X and Y coordinates.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	public struct ItemPlacement
	{
		public readonly float X;
		public readonly float Y;

		public ItemPlacement(float x, float y)
		{
			X = x;
			Y = y;
		}

	}
}
