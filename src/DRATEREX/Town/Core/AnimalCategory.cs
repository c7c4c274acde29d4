/*
 * Animal grouping; None is -1, so default(AnimalCategory) is All, not None.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalCategory
	{
		All = 0,
		AnimalAdult = 1,
		HumanAdult = 2,
		Child = 3,
		None = -1
	}
}
