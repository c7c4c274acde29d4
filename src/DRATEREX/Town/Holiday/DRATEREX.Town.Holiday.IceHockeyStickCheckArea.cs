/*
 * A zone around the puck that never attaches items. While a stick hovers over it, the zone passes
 * the stick's swing to the puck.
 */
namespace DRATEREX.Town.Holiday
{
	using UnityEngine;
	using DRATEREX.Town.Core;
	
	public class IceHockeyStickCheckArea : ActionAreaAttachSlot
	{
		[SerializeField]
		private ItemHolidayMountainIceHockey parent;
		
		public IceHockeyStickCheckArea()
		{
		}
		
		public override bool TriggerAction(ItemDraggable item, bool useTween = false, Vector2? desiredPosition = null)
		{
			return false;
		}
		
		public override void OnItemHovering(ItemDraggable itemDraggable)
		{
			base.OnItemHovering(itemDraggable);
			ItemHolidayMountainIceHockeyStick stick = itemDraggable as ItemHolidayMountainIceHockeyStick;
			if (stick == null)
			{
				return;
			}
			Vector2 strength = stick.GetStrength();
			// A swing weaker than 0.4 is replaced by a push of 0.4 pointing from the stick toward
			// this area, so a resting stick still nudges the puck.
			if (strength.magnitude < 0.4f)
			{
				strength = (transform.position - stick.transform.position).normalized * 0.4f;
			}
			parent.OnStickInCheckArea(strength);
		}
	}
}
