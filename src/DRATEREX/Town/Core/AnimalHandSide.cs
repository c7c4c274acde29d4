/*
 * Hand side numbered from 1, so the default value 0 matches neither Left nor Right.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalHandSide
	{
		Left = 1,
		Right
	}
}
