/*
 * A ski that an animal stands on: the animal is held in one of the ski's own areas. A ski slot
 * does not take a ski that carries an animal.
 */
namespace DRATEREX.Town.Holiday
{
	using DRATEREX.Town.Core;

	public class ItemHolidayMountainRectangleSki : ItemDraggable
	{
		public bool IsAnimalInside
		{
			get
			{
				foreach (ActionAreaAttach area in GetSaveableAreas())
				{
					if (area.PossessedObjects.Exists(possessedObject => possessedObject is Animal))
					{
						return true;
					}
				}
				return false;
			}
		}
	}
}
