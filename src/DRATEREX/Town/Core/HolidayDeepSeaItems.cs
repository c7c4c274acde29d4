/*
 * Deep-sea items; DeepSeaRudder is 1, so DeepSeaConch_N has the value N plus one.
 */
namespace DRATEREX.Town.Core
{
	public enum HolidayDeepSeaItems
	{
		DeepSeaRudder = 1,
		DeepSeaConch_01,
		DeepSeaConch_02,
		DeepSeaConch_03,
		DeepSeaConch_04,
		DeepSeaConch_05,
		DeepSeaConch_06,
		DeepSeaConch_07,
		DeepSeaConch_08,
		DeepSeaConch_09
	}
}
