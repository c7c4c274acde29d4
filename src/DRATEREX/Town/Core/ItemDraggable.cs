/*
 * An item that can be tapped, dragged and dropped. A tap (a touch released over it that never
 * started a drag) runs OnItemTap. A drag takes it out of the area it lies in, lifts it and plays
 * the pickup sound; while it follows the touch the areas under its raycast point are hovered, and
 * on release it tries to attach: first to an area under that point that accepts it, then to one
 * below it (it falls there), and else it goes back to the area and spot the drag started from.
 * Each step has an overridable hook and an event. The item's EffectManager wraps and unwraps it;
 * wrapping hides its renderers and, with its children, what lies in its own areas. An orphan item
 * (one the scene keeps aside) stops being one when it attaches to an area.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The lazy Drag and EffectManager getters rely on these required components being present on
    /// the same object.
    /// </summary>
    [RequireComponent(typeof(DPDrag2D), typeof(EffectManager))]
    public class ItemDraggable : ItemBase
    {
        /// <summary>
        /// The three events are raised after the matching overridable hook has run.
        /// </summary>
        public event Action<ItemDraggable> OnItemDragStart;
        public event Action<ItemDraggable> OnItemDragging;
        public event Action<ItemDraggable> OnItemDragEnd;

        [SerializeField] protected int itemId;
        [SerializeField] protected int defaultLocationID;
        [SerializeField] protected ItemDraggableSize size = ItemDraggableSize.ItemSmall;
        [SerializeField] protected List<ItemRotationConfig> rotationConfigs = new List<ItemRotationConfig>();
        [SerializeField] protected List<SoundInfo> customSounds = new List<SoundInfo>();
        /// <summary>
        /// This is the point used for attach and hover raycasts. Initialize falls back to the
        /// item's own transform when none is set.
        /// </summary>
        [SerializeField] protected Transform raycastTransform;
        [SerializeField] protected List<Transform> raycastTransforms = new List<Transform>();
        [SerializeField] protected LayerMask raycastMask = ~0;
        [SerializeField] protected DPDrag2D drag;
        [SerializeField] protected EffectManager effectManager;

        /// <summary>
        /// OnAttachedToArea sets this. OnDetachedFromArea clears it only when the detached area is
        /// the current one.
        /// </summary>
        protected ActionArea currentArea;

        private DPRaycastReceiver receiver;
        private DPPlane dragPlane;
        /// <summary>
        /// These are captured at drag start and used by ReturnToDragStart. dragStartArea is cleared
        /// after each drag end, so a later TryToAttach call made outside a drag ends in a
        /// scale-down instead of a return.
        /// </summary>
        private ActionArea dragStartArea;
        private Vector3 dragStartPosition;
        /// <summary>
        /// Only carried through save data: read in ApplySaveData and written back in GetSaveData.
        /// </summary>
        private int locationId;

        public int ItemId { get { return itemId; } }
        public int DefaultLocationID { get { return defaultLocationID; } }
        public ItemDraggableSize Size { get { return size; } }
        public ActionArea CurrentArea { get { return currentArea; } }
        public SaveableObject Parent { get { return currentArea != null ? currentArea.Owner : null; } }

        public DPDrag Drag
        {
            get
            {
                if (drag == null)
                {
                    drag = GetComponent<DPDrag2D>();
                }
                return drag;
            }
        }

        public EffectManager EffectManager
        {
            get
            {
                if (effectManager == null)
                {
                    effectManager = GetComponent<EffectManager>();
                }
                return effectManager;
            }
        }

        #region Initialization

        /// <summary>
        /// Each handler is removed before it is added, so calling Initialize again on a reused item
        /// does not subscribe it twice.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            if (raycastTransform == null)
            {
                raycastTransform = transform;
            }

            Drag.OnDragStart -= HandleOnDragStart;
            Drag.OnDragStart += HandleOnDragStart;
            Drag.OnDragging -= HandleOnDragging;
            Drag.OnDragging += HandleOnDragging;
            Drag.OnDragEnd -= HandleOnDragEnd;
            Drag.OnDragEnd += HandleOnDragEnd;

            // Initialize expects a DPRaycastReceiver on the same object, because the next line
            // subscribes to it directly.
            receiver = GetComponent<DPRaycastReceiver>();
            receiver.OnTouchAndRelease -= HandleOnTouchAndRelease;
            receiver.OnTouchAndRelease += HandleOnTouchAndRelease;

            EffectManager.Initialize(this);
        }

        /// <summary>
        /// Tweens on the transform are killed first. The fields are read instead of the properties,
        /// so teardown never calls GetComponent.
        /// </summary>
        protected virtual void OnDestroy()
        {
            transform.DOKill();
            if (drag != null)
            {
                drag.OnDragStart -= HandleOnDragStart;
                drag.OnDragging -= HandleOnDragging;
                drag.OnDragEnd -= HandleOnDragEnd;
            }
            if (receiver != null)
            {
                receiver.OnTouchAndRelease -= HandleOnTouchAndRelease;
            }
        }

        /// <summary>
        /// The plane is stored so that drag start can reparent the item onto it.
        /// </summary>
        public virtual void SetDragPlane(DPPlane dragPlane)
        {
            this.dragPlane = dragPlane;
            Drag.SetDragPlane(dragPlane);
        }

        public void SetDragCamera(Camera dragCamera)
        {
            Drag.SetDragCamera(dragCamera);
        }

        public IEnumerable<SoundInfo> CustomSounds()
        {
            return customSounds;
        }

        #endregion

        #region State

        /// <summary>
        /// Tweens are killed before scale and rotation are restored, so a running tween cannot
        /// overwrite the restored values.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            transform.DOKill();
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;
        }

        public void ResetData()
        {
            // An empty EffectSaveData clears effect state such as wrapping before the transform is
            // reset.
            EffectManager.ApplySaveData(new EffectSaveData());
            Reset();
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);

            UpdateRenderers();
            // Effect visuals show for every state except InActiveAndHiding. UpdateRenderers also
            // hides the item's own renderers while it is wrapped.
            EffectManager.UpdateVisual(state != ObjectState.InActiveAndHiding);
        }

        public bool IsWrapped()
        {
            return EffectManager.IsWrapped;
        }

        /// <summary>
        /// A wrapped item always gets zero rotation. Otherwise the first config of the requested
        /// type gives a Y-only rotation, and no match gives zero.
        /// </summary>
        public virtual Vector3 GetRotationByType(ItemRotationType itemRotationType)
        {
            if (!IsWrapped())
            {
                foreach (ItemRotationConfig config in rotationConfigs)
                {
                    if (config.itemRotationType == itemRotationType)
                    {
                        return new Vector3(0f, config.rotationY, 0f);
                    }
                }
            }
            return Vector3.zero;
        }

        private void UpdateRenderers()
        {
            if (sortedRendererController != null)
            {
                sortedRendererController.ToggleRenderers(!IsWrapped() && currentState != ObjectState.InActiveAndHiding);
            }
        }

        #endregion

        #region Save data

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            // The data must be an ItemSaveData, or the cast throws. Position is restored in world
            // space.
            ItemSaveData itemData = (ItemSaveData)data;
            locationId = itemData.LocationId;
            defaultLocationID = itemData.DefaultLocationId;
            transform.position = itemData.Position.position;
            EffectManager.ApplySaveData(itemData.EffectSaveData);
        }

        /// <summary>
        /// World position is always stored. When the item sits in an area, the position relative to
        /// the owner is stored too: an owner at (2,0,0) with no rotation or scale and the item at
        /// (3,1,0) gives (1,1,0).
        /// </summary>
        public override SaveData GetSaveData()
        {
            ItemSaveData data = new ItemSaveData();
            data.UniqueId = uniqueDataID;
            data.ItemId = itemId;
            data.LocationId = locationId;
            data.DefaultLocationId = defaultLocationID;
            data.Position.position = transform.position;
            if (Parent != null)
            {
                data.LocalPosition = new ItemLocalPositionData();
                data.LocalPosition.parentId = Parent.UniqueDataID;
                data.LocalPosition.localPosition = Parent.transform.InverseTransformPoint(transform.position);
            }
            data.EffectSaveData = EffectManager.GetSaveData();
            return data;
        }

        #endregion

        #region Areas

        public bool IsOwnSlot(ActionArea area)
        {
            return area == currentArea;
        }

        /// <summary>
        /// Transform.IsChildOf is also true when other is this same transform, so the item's own
        /// areas count as well.
        /// </summary>
        protected bool IsParentOf(Transform other)
        {
            return other.IsChildOf(transform);
        }

        /// <summary>
        /// This keeps an item out of areas in its own hierarchy, such as a slot on the item itself.
        /// </summary>
        public virtual bool CanAttachArea(ActionArea area)
        {
            return !IsParentOf(area.transform);
        }

        /// <summary>
        /// A desiredPosition moves the raycast point by the same offset as the item. With the item
        /// at (0,0), the raycast transform at (0,0.5) and desired (3,0), the ray goes from (3,0.5)
        /// and the target is (3,0).
        /// </summary>
        public virtual void TryToAttach(List<Type> ignoredAreaTypes = null, Vector2? desiredPosition = null, bool useTween = true)
        {
            Vector2 raycastPoint = raycastTransform.position;
            Vector2 itemPosition = desiredPosition.HasValue ? desiredPosition.Value : (Vector2)transform.position;
            if (desiredPosition.HasValue)
            {
                raycastPoint += desiredPosition.Value - (Vector2)transform.position;
            }

            List<ActionArea> areas;
            List<RaycastHit2D> hits;
            // First pass: areas straight under the point, in sorted order. The first one that
            // accepts the item and whose TriggerAction succeeds takes it.
            if (SortedRaycaster.RaycastForwardSorted(raycastPoint, raycastMask, out areas, out hits))
            {
                foreach (ActionArea area in areas)
                {
                    if (CanAttach(area, ignoredAreaTypes) && area.TriggerAction(this, useTween, itemPosition))
                    {
                        return;
                    }
                }
            }

            // Second pass: areas found below the point. Each target is shifted by the drop to that
            // area's hit, so a hit at (3,-2) from (3,0.5) sends the item to (3,-2.5). hits is
            // indexed alongside areas.
            if (SortedRaycaster.RaycastDownSorted(raycastPoint, raycastMask, out areas, out hits))
            {
                for (int i = 0; i < areas.Count; i++)
                {
                    if (CanAttach(areas[i], ignoredAreaTypes) && areas[i].TriggerAction(this, useTween, itemPosition + hits[i].point - raycastPoint))
                    {
                        // The bounce sound plays only when the item falls to an area below, not
                        // for a direct attach.
                        ItemSoundManager.Instance.PlayGeneralDropBounce(transform);
                        return;
                    }
                }
            }

            // No area in either pass took the item.
            ReturnToDragStart(useTween);
        }

        private bool CanAttach(ActionArea area, List<Type> ignoredAreaTypes)
        {
            // IsInstanceOfType also matches subclasses, so ignoring a base area type also ignores
            // every area derived from it.
            return (ignoredAreaTypes == null || !ignoredAreaTypes.Exists(type => type.IsInstanceOfType(area)))
                && CanAttachArea(area) && area.CanItemTriggerArea(this);
        }

        private void ReturnToDragStart(bool useTween)
        {
            // The item is scaled down if the drag had no start area or that area refuses to take
            // it back.
            if (dragStartArea == null || !dragStartArea.TriggerAction(this, useTween, dragStartPosition))
            {
                ItemTweener.ScaleDownItemDraggable(this);
            }
        }

        /// <summary>
        /// The hover pass uses an unsorted raycast and hovers every eligible area under the point,
        /// not just the top one. It skips the current area, areas in the item's own hierarchy and
        /// areas that refuse hovering.
        /// </summary>
        protected virtual void TriggerHooverAreas()
        {
            List<ActionArea> areas;
            if (SortedRaycaster.RaycastForwardUnsorted((Vector2)raycastTransform.position, raycastMask, out areas))
            {
                foreach (ActionArea area in areas)
                {
                    if (IsOwnSlot(area) || IsParentOf(area.transform) || !area.CanItemTriggerHooverArea(this))
                    {
                        continue;
                    }

                    area.OnItemHovering(this);
                    OnHoveringOverArea(area);
                }
            }
        }

        protected virtual void OnHoveringOverArea(ActionArea area)
        {
        }

        public virtual void OnItemTriggeredArea(ActionArea area)
        {
        }

        /// <summary>
        /// Overrides need base to keep currentArea set. Every attach, including one to a hand slot,
        /// also tells the scene the item is no longer an orphan.
        /// </summary>
        public virtual void OnAttachedToArea(ActionArea area)
        {
            currentArea = area;
            ActionAreaAnimalHandSlot hand = area as ActionAreaAnimalHandSlot;
            if (hand != null)
            {
                HandleOnAttachedToAnimalHand(hand.Animal);
            }

            LocalSceneManager localSceneManager = FindObjectOfType<LocalSceneManager>();
            if (localSceneManager != null)
            {
                localSceneManager.NotifyCancelledOrphanItem(this);
            }
        }

        public virtual void OnDetachedFromArea(ActionArea area)
        {
            // This guard stops a late detach from an old area from clearing an area attached
            // since. The hand hook below still runs in that case.
            if (currentArea == area)
            {
                currentArea = null;
            }
            if (area is ActionAreaAnimalHandSlot)
            {
                HandleOnDetachedFromAnimalHand();
            }
        }

        protected virtual void HandleOnAttachedToAnimalHand(Animal animal)
        {
        }

        protected virtual void HandleOnDetachedFromAnimalHand()
        {
        }

        #endregion

        #region Touch and drag

        private void HandleOnTouchAndRelease(DPRaycastHit hit)
        {
            // A release that ends a drag is not a tap.
            if (Drag.State != DPDrag.DragState.Dragging)
            {
                OnItemTap();
            }
        }

        protected virtual void OnItemTap()
        {
        }

        private void HandleOnDragStart(DPDrag dpDrag)
        {
            // The start area and position are recorded before the area is interrupted, so a failed
            // drop can come back to them.
            dragStartArea = currentArea;
            dragStartPosition = transform.position;
            if (currentArea != null)
            {
                currentArea.InterruptAction(this);
            }

            transform.DOKill();
            // With worldPositionStays true the item does not jump when reparented. Without a drag
            // plane it moves to the scene root.
            transform.SetParent(dragPlane != null ? dragPlane.transform : null, true);
            ItemTweener.ScaleUpItemDraggable(this);
            ItemSoundManager.Instance.PlayGeneralPickUp(transform);

            HandleOnDragStartSpecificActions();
            if (OnItemDragStart != null)
            {
                OnItemDragStart(this);
            }
        }

        private void HandleOnDragging(DPDrag dpDrag)
        {
            TriggerHooverAreas();
            HandleOnDraggingSpecificActions();
            if (OnItemDragging != null)
            {
                OnItemDragging(this);
            }
        }

        private void HandleOnDragEnd(DPDrag dpDrag)
        {
            // The order is hook, attach attempt, clearing the start area, then the drop sound. The
            // drop sound plays even when the item only goes back to where it started.
            HandleOnDragEndSpecificActions();
            TryToAttach();
            dragStartArea = null;
            ItemSoundManager.Instance.PlayGeneralDrop(transform);
            if (OnItemDragEnd != null)
            {
                OnItemDragEnd(this);
            }
        }

        protected virtual void HandleOnDragStartSpecificActions()
        {
        }

        protected virtual void HandleOnDraggingSpecificActions()
        {
        }

        protected virtual void HandleOnDragEndSpecificActions()
        {
        }

        #endregion

        #region Wrapping

        public void ToggleWrapEffect(bool wrapped, bool bySaveData, bool withChildren)
        {
            OnWrapEffectToggled(wrapped, bySaveData, withChildren);
        }

        /// <summary>
        /// When withChildren is set, the owned areas hide while the item is wrapped and, once
        /// unwrapped, return to the item's current state.
        /// </summary>
        protected virtual void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
        {
            OnWrapEffectToggled(wrapped, bySaveData);

            if (withChildren)
            {
                foreach (ActionArea area in ownedAreas)
                {
                    area.ToggleArea(wrapped ? ObjectState.InActiveAndHiding : currentState, true);
                }
            }
        }

        protected virtual void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            UpdateRenderers();

            ActionAreaAttachSlot slot = currentArea as ActionAreaAttachSlot;
            if (slot != null)
            {
                slot.NotifyItemWrapped(this, wrapped, bySaveData);
            }
            // The wrapping sound is skipped when the state is restored from save data.
            if (!bySaveData)
            {
                ItemSoundManager.Instance.PlayGeneralWrapping(transform);
            }
        }

        #endregion
    }
}
