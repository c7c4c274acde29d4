/*
 * A check zone linked to one wild animal. It reacts only to the item with id 30405 and never
 * attaches anything. Callers reach the linked animal through GetWildAnimal.
 */
namespace DRATEREX.Town.Holiday
{
	using DRATEREX.Town.Core;
	using UnityEngine;
	
	public class WildAnimalCatchCheckingArea : ActionAreaAttach
	{
		public WildAnimalCatchCheckingArea()
		{
		}
		
		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			return item.ItemId == 30405;
		}
		
		public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
		{
			return false;
		}
		
		public ItemWildAnimal GetWildAnimal()
		{
			return wildAnimal;
		}
		
		[SerializeField]
		private ItemWildAnimal wildAnimal;
	}
}
