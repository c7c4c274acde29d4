/*
 * Pizza box whose doorMechanism opens when an animal takes the box in hand, closes when it is
 * released or reset, and toggles on each tap, all only while the box is unwrapped. Items attached
 * to the box's own areas cannot be wrapped until they are detached again.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetParkPizzaBox : DRATEREX.Town.Core.ItemDraggable
    {
        [SerializeField]
        DoorMechanism doorMechanism;

        #region SERIALIZE_AND_DESERIALIZE_DATA
        public override void ApplySaveData(DRATEREX.Town.Core.SaveData data)
        {
            base.ApplySaveData(data);

            if (!IsWrapped())
            {
                // Runs after the base has applied the saved data. A wrapped box skips it.
                doorMechanism.InitializeVisualAndAreas();
            }
        }
        #endregion

        #region MAIN_FUNCTIONS
        //Animal hand is one area. USE this function when item attached to animal hand
        protected override void HandleOnAttachedToAnimalHand(DRATEREX.Town.Core.Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);

            if (!IsWrapped())
            {
                doorMechanism.ToggleDoor(true);
            }
        }

        //Animal hand is one area. USE this function when item detach from animal hand.
        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();

            if (!IsWrapped())
            {
                doorMechanism.ToggleDoor(false);
            }
        }

        protected override void OnItemAttachedToOwnedArea(DRATEREX.Town.Core.ActionAreaAttach area, DRATEREX.Town.Core.ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            // Set on each attach and cleared on each detach, so an item can be wrapped again once
            // it leaves the box.
            item.EffectManager.CanWrap = false;
        }

        protected override void OnItemDetachedFromOwnedArea(DRATEREX.Town.Core.ActionAreaAttach area, DRATEREX.Town.Core.ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            item.EffectManager.CanWrap = true;
        }

        protected override void OnItemTap()
        {
            base.OnItemTap();

            if (!IsWrapped())
            {
                doorMechanism.ToggleDoor();
            }
        }

        public override void Reset()
        {
            base.Reset();

            if (!IsWrapped())
            {
                // A box that is wrapped at reset time leaves its door as it is.
                doorMechanism.ToggleDoor(false);
            }
        }
        #endregion
    }

}
