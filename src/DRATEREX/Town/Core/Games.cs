/*
 * Game areas spaced 10000 apart, with Shared at zero.
 */
namespace DRATEREX.Town.Core
{
	#pragma warning disable 414
	public enum Games
	{
		Shared = 0,
		Street = 10000,
		Mall = 20000,
		Holiday = 30000,
		Pets = 40000
	}
}
