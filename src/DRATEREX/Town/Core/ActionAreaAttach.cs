/*
 * An area that holds the items dropped on it: TriggerAction takes the item from the area it was
 * in, adds it to PossessedObjects, fires OnItemAttached and positions it (tweened or at once)
 * where it was dropped, kept inside the area; when it is in place OnItemPositioned fires
 * OnItemInPosition. InterruptAction lets it go again and fires OnItemDetached. PossessedObjects
 * is already updated when OnItemPositioned and OnActionInterrupted run. Objects placed in it in
 * the scene are initialized with it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ActionAreaAttach : ActionArea
    {
        /// <summary>
        /// Duration in seconds shared by the move, rotate and scale tweens, so all three end
        /// together.
        /// </summary>
        protected const float positionTime = 0.3f;

        public event Action<ActionAreaAttach, ItemDraggable> OnItemAttached;
        public event Action<ActionAreaAttach, ItemDraggable> OnItemInPosition;
        public event Action<ActionAreaAttach, ItemDraggable> OnItemDetached;

        /// <summary>
        /// The list is serialized, so objects entered in the scene are initialized by Initialize;
        /// TriggerAction adds to it and InterruptAction removes from it.
        /// </summary>
        [SerializeField] protected List<SaveableObject> possessedObjects = new List<SaveableObject>();
        [SerializeField] protected Transform itemParent;
        [SerializeField] protected ItemRotationType itemRotationType = ItemRotationType.Normal;
        [SerializeField] protected bool sortAbsoluteInside;

        public List<SaveableObject> PossessedObjects { get { return possessedObjects; } }
        public bool SortAbsoluteInside { get { return sortAbsoluteInside; } }

        public override void Initialize()
        {
            base.Initialize();

            // Objects placed in the scene are initialized, and the items among them are told they
            // are attached, without firing events or being positioned.
            foreach (SaveableObject possessedObject in possessedObjects)
            {
                possessedObject.Initialize();
                ItemDraggable item = possessedObject as ItemDraggable;
                if (item != null)
                {
                    item.OnAttachedToArea(this);
                }
            }
        }

        public SaveableObject GetPossessedObjectWithID(string uniqueDataID)
        {
            // Returns the first object with a matching ID, or null if there is none.
            return possessedObjects.Find(possessedObject => possessedObject.UniqueDataID == uniqueDataID);
        }

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            // Releasing the item from its previous area first means that area's OnItemDetached
            // fires before this area's events.
            if (item.CurrentArea != null && item.CurrentArea != this)
            {
                item.CurrentArea.InterruptAction(item);
            }

            // Dropping an item that is already held does not add it twice and does not fire
            // OnItemAttached, but it is positioned again.
            bool attached = !possessedObjects.Contains(item);
            if (attached)
            {
                possessedObjects.Add(item);
            }

            base.TriggerAction(item, useTween, desiredPosition);
            // OnAttachedToArea runs on every trigger, repeated ones included, after the base has
            // called OnItemTriggeredArea and OnActionTriggered.
            item.OnAttachedToArea(this);
            if (attached && OnItemAttached != null)
            {
                OnItemAttached(this, item);
            }

            PositionItem(item, useTween, desiredPosition);
            return true;
        }

        public virtual bool ForceTriggerAction(ItemDraggable item, Vector2 position)
        {
            // The item is placed at once, without a tween, and GetItemTargetPosition still clamps
            // the given position into the collider bounds.
            return TriggerAction(item, false, position);
        }

        public override void InterruptAction(ItemDraggable item)
        {
            // For an item that is not held the call returns without any effect or event, so
            // interrupting twice is harmless.
            if (!possessedObjects.Remove(item))
            {
                return;
            }

            // Killing the tweens stops a positioning move before it completes, so OnItemInPosition
            // does not fire for an item that has already left.
            item.transform.DOKill();
            item.OnDetachedFromArea(this);
            base.InterruptAction(item);
            if (OnItemDetached != null)
            {
                OnItemDetached(this, item);
            }
        }

        public override void ToggleArea(ObjectState state, bool withChildren = true)
        {
            base.ToggleArea(state, withChildren);

            // With withChildren, every held object receives the same state, so deactivating the
            // area also deactivates its items.
            if (withChildren)
            {
                foreach (SaveableObject possessedObject in possessedObjects)
                {
                    possessedObject.ToggleObject(state, withChildren);
                }
            }
        }

        public void SortPossessedObjects()
        {
            foreach (SaveableObject possessedObject in possessedObjects)
            {
                // Each object is sorted again at its current world position, for example after the
                // area has moved.
                ObjectSorter.SortInArea(possessedObject, possessedObject.transform.position);
            }
        }

        protected virtual void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            Transform itemTransform = itemDraggable.transform;
            // The item is reparented before the target is computed; the target itself is in world
            // space, so reparenting does not shift it.
            itemTransform.parent = itemParent != null ? itemParent : transform;
            itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0f);

            Vector2 targetPosition = GetItemTargetPosition(itemDraggable, desiredPosition);
            if (useTween)
            {
                // On the tweened path OnItemPositioned fires only when the move completes,
                // positionTime later, while the sorting below runs right away.
                StartPositionItemSequence(itemDraggable, targetPosition);
            }
            else
            {
                itemTransform.position = targetPosition;
                // Setting the world position from a Vector2 sets world z to 0, so local z is set
                // back to 0 within the parent.
                itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0f);
                itemTransform.localEulerAngles = itemDraggable.GetRotationByType(itemRotationType);
                itemTransform.localScale = Vector3.one;
                OnItemPositioned(itemDraggable);
            }

            // Sorting uses the target position, so an item that is still tweening is sorted as if
            // it had already arrived.
            SortInArea(itemDraggable, targetPosition);
        }

        protected virtual Vector2 GetItemTargetPosition(ItemDraggable itemDraggable, Vector2? desiredPosition)
        {
            // Example: with bounds x 0..4 and y 0..2, a drop at (5, 1) is clamped to (4, 1);
            // without a desired position, the item's current position is clamped.
            Vector2 position = desiredPosition.HasValue ? desiredPosition.Value : (Vector2)itemDraggable.transform.position;
            if (areaCollider != null)
            {
                Bounds bounds = areaCollider.bounds;
                position.x = Mathf.Clamp(position.x, bounds.min.x, bounds.max.x);
                position.y = Mathf.Clamp(position.y, bounds.min.y, bounds.max.y);
            }
            return position;
        }

        protected void StartPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetPosition)
        {
            Transform itemTransform = itemDraggable.transform;
            itemTransform.DOKill();
            // Only x and y move; the item keeps its current z during the tween.
            itemTransform.DOMove(new Vector3(targetPosition.x, targetPosition.y, itemTransform.position.z), positionTime)
                .SetEase(Ease.OutQuad)
                .OnComplete(() => OnItemPositioned(itemDraggable));
            // Only the move tween carries the OnComplete callback; rotation and scale use the same
            // duration, so they end with it.
            itemTransform.DOLocalRotate(itemDraggable.GetRotationByType(itemRotationType), positionTime);
            itemTransform.DOScale(Vector3.one, positionTime);
        }

        protected void SortInArea(ItemDraggable itemDraggable, Vector2 position)
        {
            ObjectSorter.SortInArea(itemDraggable, position);
        }

        /// <summary>
        /// Overrides that do not call the base stop OnItemInPosition from firing for this area.
        /// </summary>
        protected virtual void OnItemPositioned(ItemDraggable itemDraggable)
        {
            if (OnItemInPosition != null)
            {
                OnItemInPosition(this, itemDraggable);
            }
        }
    }
}
