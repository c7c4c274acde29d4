/*
 * Bit flags where Horizontal is Left|Right (6), Vertical is Up|Down (24), and None is 1, not 0.
 */
namespace DRATEREX.Town.Core
{
	[System.Flags]
	public enum CameraControllerDirection
	{
		None = 1,
		Left = 2,
		Right = 4,
		Up = 8,
		Down = 16,
		Horizontal = 6,
		Vertical = 24
	}
}
