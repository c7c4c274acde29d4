/*
 * Slot that holds a pet behind a small door: tweened placements wait on the door before the base
 * positioning runs, while untweened ones are placed at once. A positioned pet has its hat hidden,
 * and an interrupted one gets its hat back after any pending delayed placement is stopped.
 */
using System.Collections;

using DRATEREX.Town.Core;

using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class PetCarrierSlot : ActionAreaAttachSlot
    {
        [SerializeField] private PetShopSmallDoorAnimation door;

        private Coroutine delayPositionAnimalCoroutine;

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            (itemDraggable as ItemPet).PetVisual.ToggleHatVisual(false);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            if (delayPositionAnimalCoroutine != null)
            {
                StopCoroutine(delayPositionAnimalCoroutine);
            }

            (itemDraggable as ItemPet).PetVisual.ToggleHatVisual(true);
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition)
        {
            if (useTween)
            {
                delayPositionAnimalCoroutine = StartCoroutine(DelayPositionAnimal(itemDraggable, useTween, desiredPosition));
            }
            else
            {
                base.PositionItem(itemDraggable, useTween, desiredPosition);
            }
        }

        /// <summary>
        /// If the door is shut it is toggled and 0.45 seconds pass; it is then toggled once more
        /// before the pet is placed.
        /// </summary>
        private IEnumerator DelayPositionAnimal(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition)
        {
            if (!door.IsOpen())
            {
                door.Toggle();
                yield return new WaitForSeconds(0.45f);
            }
            door.Toggle();

            base.PositionItem(itemDraggable, useTween, desiredPosition);
            yield return null;
        }

        public override void ToggleArea(ObjectState state, bool withChildren)
        {
            if (state != ObjectState.InActiveAndHiding)
            {
                // Any request other than hiding becomes Active while the door is open or the slot
                // is empty, and InActive otherwise.
                state = (door.IsOpen() || PossessedObjects.Count == 0) ? ObjectState.Active : ObjectState.InActive;
            }

            base.ToggleArea(state, withChildren);
        }
    }
}
