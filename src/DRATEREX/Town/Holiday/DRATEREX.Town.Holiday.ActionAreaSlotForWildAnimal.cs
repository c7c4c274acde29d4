/*
 * A slot-style attach area limited to wild-animal items that are not wrapped and that pass the
 * base slot's own checks.
 */
namespace DRATEREX.Town.Holiday
{
	using DRATEREX.Town.Core;
	
	public class ActionAreaSlotForWildAnimal : ActionAreaAttachSlot
	{
		public ActionAreaSlotForWildAnimal()
		{
		}
		
		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			return base.CanItemTriggerArea(item, ignoreActiveStatus) && item is ItemWildAnimal && !item.IsWrapped();
		}
	}
}
