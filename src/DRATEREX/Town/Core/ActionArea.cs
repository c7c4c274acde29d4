/*
 * A zone of the scene, marked by its 2D collider, that reacts to items. Hovering reaches it
 * through OnItemHovering while an item is dragged over it, and dropping through TriggerAction,
 * both only for items it accepts: those of an accepted size while it is Active. For raycasts it
 * sorts as the object that owns it.
 */
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class ActionArea : MonoBehaviour, IDPRaycastReceiverSortingProxy
    {
        [SerializeField] protected Collider2D areaCollider;
        /// <summary>
        /// The sizes are flags, and an item is accepted if its Size shares any bit with this mask;
        /// by default all four listed sizes are accepted.
        /// </summary>
        [SerializeField] protected ItemDraggableSize acceptedSizes = ItemDraggableSize.Animal | ItemDraggableSize.ItemSmall | ItemDraggableSize.ItemBig | ItemDraggableSize.ItemHuge;

        /// <summary>
        /// Areas start Active; within this class only ToggleArea changes the state.
        /// </summary>
        protected ObjectState currentState = ObjectState.Active;
        protected SaveableObject owner;

        public Collider2D AreaCollider { get { return areaCollider; } }
        public ObjectState CurrentState { get { return currentState; } }
        public SaveableObject Owner { get { return owner; } }

        /// <summary>
        /// Initialize has to run before Owner or the sorting methods are used; it falls back to a
        /// collider on this object, and searches for the owner from here upward, including inactive
        /// objects.
        /// </summary>
        public virtual void Initialize()
        {
            if (areaCollider == null)
            {
                areaCollider = GetComponent<Collider2D>();
            }
            owner = GetComponentInParent<SaveableObject>(true);
        }

        public virtual bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            // Example: with acceptedSizes = ItemSmall | ItemBig, an ItemHuge item gives 0 and is
            // refused even while Active; ignoreActiveStatus skips only the state check, never the
            // size check.
            return (ignoreActiveStatus || currentState == ObjectState.Active) && (acceptedSizes & item.Size) != 0;
        }

        public virtual bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return CanItemTriggerArea(item);
        }

        public virtual void OnItemHovering(ItemDraggable item)
        {
        }

        /// <summary>
        /// The base version notifies the item first, then calls the OnActionTriggered hook, and
        /// always reports success.
        /// </summary>
        public virtual bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            item.OnItemTriggeredArea(this);
            OnActionTriggered(item);
            return true;
        }

        public virtual void InterruptAction(ItemDraggable item)
        {
            OnActionInterrupted(item);
        }

        public virtual void ToggleArea(ObjectState state, bool withChildren = true)
        {
            currentState = state;
            if (areaCollider != null)
            {
                // The collider is enabled only in the Active state, so physics queries miss the
                // area in every other state.
                areaCollider.enabled = state == ObjectState.Active;
            }
        }

        /// <summary>
        /// The area sorts with its owner's layer and order; with no owner, or an owner that is not
        /// a sorting proxy, both values are 0.
        /// </summary>
        public int GetSortingLayerValue()
        {
            IDPRaycastReceiverSortingProxy ownerProxy = owner as IDPRaycastReceiverSortingProxy;
            return ownerProxy != null ? ownerProxy.GetSortingLayerValue() : 0;
        }

        public int GetOrderInLayer()
        {
            IDPRaycastReceiverSortingProxy ownerProxy = owner as IDPRaycastReceiverSortingProxy;
            return ownerProxy != null ? ownerProxy.GetOrderInLayer() : 0;
        }

        protected virtual void OnActionTriggered(ItemDraggable item)
        {
        }

        protected virtual void OnActionInterrupted(ItemDraggable item)
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
