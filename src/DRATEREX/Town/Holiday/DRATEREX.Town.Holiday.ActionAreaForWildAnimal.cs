/*
 * An attach area that accepts only wild-animal items that are unwrapped and that the base attach
 * area would also accept.
 */
namespace DRATEREX.Town.Holiday
{
	using DRATEREX.Town.Core;
	
	public class ActionAreaForWildAnimal : ActionAreaAttach
	{
		public ActionAreaForWildAnimal()
		{
		}
		
		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			return base.CanItemTriggerArea(item, ignoreActiveStatus) && item is ItemWildAnimal && !item.IsWrapped();
		}
	}
}
