/*
 * Beach scene items numbered from 1 by position, so Beach_Conch_01 is 16 and Beach_CupPlate is 30;
 * inserting an item mid-list renumbers every later item.
 */
namespace DRATEREX.Town.Core
{
	public enum HolidayBeachItems
	{
		Beach_Tree_Coconut = 1,
		Beach_coco,
		Beach_Cocolait,
		Beach_DriftBottle,
		Beach_DriftBottleMap,
		Beach_FloatingBoard,
		BeachBall,
		SurfBoard,
		Beach_SwimRing,
		Beach_AirShip,
		Beach_SandCastle,
		BeachBucket,
		BeachPillow,
		BeachMegaphone,
		BeachFlyPlane,
		Beach_Conch_01,
		Beach_Conch_02,
		Beach_Conch_03,
		Beach_Conch_04,
		Beach_Conch_05,
		Beach_Conch_06,
		Beach_Conch_07,
		PurpleCandle_01,
		PurpleCandle_02,
		BeachShovel_01,
		BeachShovel_02,
		Beach_Pearls_01,
		Beach_Pearls_02,
		Beach_Pearls_03,
		Beach_CupPlate
	}
}
