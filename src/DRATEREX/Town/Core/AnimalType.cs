/*
 * Character species in numbered blocks: adults 1–10, child animals 41–45, humans 61–70, human
 * children 81–85 and monsters 101–109; zero matches no member.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalType
	{
		ZenleTix = 1,
		Cow,
		Elephant,
		Hippo,
		Cat,
		Pig,
		Bear,
		Raccoon,
		Monkey,
		Sheep,
		ChildCow = 41,
		ChildHippo,
		ChildRaccoon,
		ChildCat,
		ChildPig,
		Human01 = 61,
		Human02,
		Human03,
		Human04,
		Human05,
		Human06,
		Human07,
		Human08,
		Human09,
		Human10,
		HumanChild01 = 81,
		HumanChild02,
		HumanChild03,
		HumanChild04,
		HumanChild05,
		Monster01 = 101,
		Monster02,
		Monster03,
		Monster04,
		Monster05,
		Monster06,
		Monster07,
		Monster08,
		Monster09
	}
}
