/*
 * Mountain scene items numbered 1 to 24 by position, so SnowManBody is 13 and Penguin is 24.
 */
namespace DRATEREX.Town.Core
{
	public enum HolidayMountainItems
	{
		Bolster = 1,
		Photo,
		Vase,
		Flower,
		CandleGreen,
		CandlePurple,
		CandleWhite,
		Alpenstock,
		RectangleSki,
		CircleSki,
		Trophy,
		SnowBall,
		SnowManBody,
		SnowManHead,
		SnowManScarf,
		SnowManLeftHand,
		SnowManRightHand,
		SnowBucket,
		SnowShovel,
		Snowmobile,
		IceHockey,
		IceHockeyStick,
		Saxophone,
		Penguin
	}
}
