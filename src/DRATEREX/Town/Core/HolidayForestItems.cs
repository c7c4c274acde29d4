/*
 * Forest scene items numbered 1 to 5 by position.
 */
namespace DRATEREX.Town.Core
{
	public enum HolidayForestItems
	{
		Pot = 1,
		SwimRing,
		Extinguisher,
		WildAnimal,
		ButterflyNet
	}
}
