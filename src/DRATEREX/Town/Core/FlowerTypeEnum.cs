/*
 * Four flower variants, with Flower01 as the zero default.
 */
namespace DRATEREX.Town.Core
{
	public enum FlowerTypeEnum
	{
		Flower01,
		Flower02,
		Flower03,
		Flower04
	}
}
