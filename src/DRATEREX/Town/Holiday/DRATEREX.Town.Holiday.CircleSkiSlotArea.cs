/*
 * A ski slot that places circle skis on their own attach point, blots at the requested position,
 * and everything else on the normal slot point. It then adds the animal offset and either tweens
 * the item into place or snaps it there.
 */
namespace DRATEREX.Town.Holiday
{
	using UnityEngine;
	using DRATEREX.Town.Core;
	using ZenvoRix;
	
	public class CircleSkiSlotArea : HolidayMountainSkiingSlot
	{
		[SerializeField]
		private Transform circleSkiAttachPoint;
		
		public CircleSkiSlotArea()
		{
		}
		
		protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
		{
			Transform itemTransform = itemDraggable.transform;
			itemTransform.parent = itemParent != null ? itemParent : transform;
			// Local z is zeroed right after reparenting, and the snap branch zeroes it again after
			// setting the world position.
			itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0f);
			Vector2 targetPosition = Vector2.zero;
			if (itemDraggable is ItemBlot)
			{
				// Blots need a desiredPosition, because reading Value with no position throws.
				targetPosition = desiredPosition.Value;
			}
			else if (itemDraggable is ItemHolidayMountainCircleSki)
			{
				targetPosition = circleSkiAttachPoint.position;
			}
			else
			{
				targetPosition = slotAttachPoint.position;
			}
			targetPosition += GetAnimalTargetPositionOffset(itemDraggable);
			if (useTween)
			{
				StartPositionItemSequence(itemDraggable, targetPosition);
			}
			else
			{
				itemTransform.position = targetPosition;
				itemTransform.localPosition = new Vector3(itemTransform.localPosition.x, itemTransform.localPosition.y, 0f);
				// The snap branch sets rotation and scale itself before reporting the item as
				// positioned, and the tween branch leaves those steps to
				// StartPositionItemSequence.
				itemTransform.localEulerAngles = itemDraggable.GetRotationByType(itemRotationType);
				itemTransform.localScale = Vector3.one;
				OnItemPositioned(itemDraggable);
			}
			SortInArea(itemDraggable, targetPosition);
		}
	}
}
