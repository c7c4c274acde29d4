/*
 * Hair style; Default is 0 and Bald is 1, so HairStyleN has the value N plus one, for example
 * HairStyle19 is 20.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalHairType
	{
		Default,
		Bald,
		HairStyle1,
		HairStyle2,
		HairStyle3,
		HairStyle4,
		HairStyle5,
		HairStyle6,
		HairStyle7,
		HairStyle8,
		HairStyle9,
		HairStyle10,
		HairStyle11,
		HairStyle12,
		HairStyle13,
		HairStyle14,
		HairStyle15,
		HairStyle16,
		HairStyle17,
		HairStyle18,
		HairStyle19
	}
}
