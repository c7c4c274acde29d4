/*
 * Ship scene items numbered 1 to 12 by position.
 */
namespace DRATEREX.Town.Core
{
	public enum HolidayShipItems
	{
		BaggageCar = 1,
		TrollyCase01,
		TrollyCase02,
		TrollyCase03,
		ShipPaper01,
		ShipPen,
		Binoculars,
		ShipCompass,
		PencilCompass,
		ShipGlassCup,
		ShipFlower,
		ShipPaper02
	}
}
