/*
 * An attach area for one item, placed on the slot's attach point (a blot keeps the spot it was
 * dropped on); an animal is lifted by the slot's animal offset. A taken slot accepts no other
 * item. When the item in it is wrapped or unwrapped its rotation is set again.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ActionAreaAttachSlot : ActionAreaAttach
    {
        [SerializeField] protected Transform slotAttachPoint;
        [SerializeField] private Vector2 animalTargetPositionOffset;

        public override void Initialize()
        {
            base.Initialize();

            if (slotAttachPoint == null)
            {
                slotAttachPoint = transform;
            }
        }

        public bool IsSlotTaken()
        {
            return possessedObjects.Count > 0;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && (!IsSlotTaken() || possessedObjects.Contains(item));
        }

        public void NotifyItemWrapped(ItemDraggable item, bool wrapped, bool fromSaveData)
        {
            OnItemWrapped(item, wrapped, fromSaveData);
        }

        protected virtual void OnItemWrapped(ItemDraggable item, bool wrapped, bool fromSaveData)
        {
            item.transform.localEulerAngles = item.GetRotationByType(itemRotationType);
        }

        protected override Vector2 GetItemTargetPosition(ItemDraggable itemDraggable, Vector2? desiredPosition)
        {
            Vector2 targetPosition = itemDraggable is ItemBlot && desiredPosition.HasValue ? desiredPosition.Value : (Vector2)slotAttachPoint.position;
            return targetPosition + GetAnimalTargetPositionOffset(itemDraggable);
        }

        protected Vector2 GetAnimalTargetPositionOffset(ItemDraggable itemDraggable)
        {
            return itemDraggable is Animal ? animalTargetPositionOffset : Vector2.zero;
        }
    }
}
