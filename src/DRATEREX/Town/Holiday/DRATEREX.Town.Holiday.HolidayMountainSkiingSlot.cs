/*
 * A ski slot that refuses rectangle skis already carrying an animal. When acceptAnimal is off, it
 * also refuses animals themselves. Wrapping callbacks are ignored.
 */
namespace DRATEREX.Town.Holiday
{
	using DRATEREX.Town.Core;
	using DRATEREX.Town.Mall;
	
	public class HolidayMountainSkiingSlot : ActionAreaAttachSlot
	{
		public bool acceptAnimal = true;
		
		public HolidayMountainSkiingSlot()
		{
		}
		
		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			return base.CanItemTriggerArea(item, ignoreActiveStatus) && !IsAnimalContainerWithAnimal(item) && AnimalChecking(item);
		}
		
		public override void ToggleArea(ObjectState state, bool withChildren = true)
		{
			if (IsSlotTaken() && PossessedObjects[0] is ItemPet)
			{
				// With a pet in the slot, children are toggled whenever the new state is not
				// InActive, whatever withChildren says.
				base.ToggleArea(state, state != ObjectState.InActive);
			}
			else
			{
				base.ToggleArea(state, withChildren);
			}
		}
		
		protected override void OnItemWrapped(ItemDraggable item, bool wrapped, bool fromSaveData)
		{
		}
		
		private bool IsAnimalContainerWithAnimal(ItemDraggable item)
		{
			return item is ItemHolidayMountainRectangleSki && (item as ItemHolidayMountainRectangleSki).IsAnimalInside;
		}
		
		private bool AnimalChecking(ItemDraggable item)
		{
			if (item is Animal && !acceptAnimal)
			{
				return false;
			}
			return true;
		}
	}
}
