/*
 * Swimming pool items numbered 1 to 5 by position.
 */
namespace DRATEREX.Town.Core
{
	public enum HolidaySwimmingPoolItems
	{
		ShakeCup_01 = 1,
		ShakeCup_02,
		ShakeCup_03,
		SwimmingPoolSunblock,
		SwimmingPoolWaterGun
	}
}
