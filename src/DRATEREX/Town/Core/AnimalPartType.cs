/*
 * Animal body parts; Arm, which is zero, is the default.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalPartType
	{
		Arm,
		Leg,
		Body,
		Head,
		Hair
	}
}
