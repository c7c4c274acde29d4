/*
 * The seat of a vehicle. While something sits in it the vehicle's sound (one of the item's custom
 * sounds) plays; it stops when the seat is left, or when the vehicle asks (TryStopSound).
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetStreet1CarAttachArea : ActionAreaAttachSlot
    {
        [SerializeField] private string soundName;

        private int soundID = -1;

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            if (soundID == -1)
                soundID = ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            TryStopSound();
        }

        public void TryStopSound()
        {
            if (soundID != -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundID);
                soundID = -1;
            }
        }
    }
}
