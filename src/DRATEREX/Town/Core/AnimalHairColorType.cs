/*
 * Hair colour; Default is zero, followed by named colours and then animal-specific tones.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalHairColorType
	{
		Default,
		Red,
		Blue,
		Green,
		Yellow,
		Orange,
		Purple,
		Black,
		White,
		Grey,
		Blonde,
		RedBrown,
		DarkBrown,
		LightBrown,
		GreyBrown,
		SheepBeige,
		ElephantBlue,
		PigOchre,
		MonkeyBrown
	}
}
