/*
 * Spa scene items numbered 1 to 7 by position.
 */
namespace DRATEREX.Town.Core
{
	public enum HolidaySpaItems
	{
		SpaBrush = 1,
		FacialMaskBowl,
		FacialMaskStick,
		SpaSponge,
		SpaCandle,
		Aromatherapy,
		SpaTrolley
	}
}
