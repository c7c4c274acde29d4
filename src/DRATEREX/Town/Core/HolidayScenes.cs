/*
 * Holiday scenes spaced 100 apart from Start at zero, with Dummy at 9900.
 */
namespace DRATEREX.Town.Core
{
	public enum HolidayScenes
	{
		Start = 0,
		Ship = 100,
		Spa = 200,
		SwimmingPool = 300,
		Forest = 400,
		Beach = 500,
		DeepSea = 600,
		Mountain = 700,
		Dummy = 9900
	}
}
