/*
 * A circle ski that behaves exactly like a rectangle ski, and slots tell it apart only by its
 * type.
 */
namespace DRATEREX.Town.Holiday
{
	public class ItemHolidayMountainCircleSki : ItemHolidayMountainRectangleSki
	{
		public ItemHolidayMountainCircleSki()
		{
		}
	}
}
