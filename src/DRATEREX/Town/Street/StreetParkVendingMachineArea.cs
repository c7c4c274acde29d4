/*
 * Stores items inside a vending machine, places each one at its matching position point and hides
 * it. DropItem tweens the first stored item to the exit point, shows it again and hands it to the
 * target area if that area accepts it. Capacity equals the number of position points, which
 * TriggerAction enforces.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Street
{
    public class StreetParkVendingMachineArea : ActionAreaAttach
    {
        [SerializeField]
        private float duration;
        [SerializeField]
        private ActionAreaAttach targetActionArea;
        [SerializeField]
        private Transform exitPoint;
        [SerializeField]
        private Transform[] positionPoints;
        [SerializeField]
        private EffectController cloudEffect;
        private bool isTweening;

        public override void Initialize()
        {
            base.Initialize();
            // Items restored with the scene are laid out once scene initialisation finishes.
            LocalSceneManager.Instance.OnSceneInitialized += ArrangItems;
        }

        private void ArrangItems()
        {
            // Item i goes to positionPoints[i]. TriggerAction keeps the count at or below the
            // number of points, so the index stays in range.
            for(var i = 0; i < possessedObjects.Count; i++)
            {
                var item = possessedObjects[i] as ItemDraggable;
                item.transform.position = positionPoints[i].position;
            }
        }

        public void DropItem()
        {
            // Ignored while a drop is in flight or when the machine is empty, so only one item
            // moves at a time.
            if(isTweening || PossessedObjects.Count < 1)
            {
                return;
            }

            LocalSceneManager.Instance.SoundPlayer.Play("VendingMachine", transform);

            if (cloudEffect != null)
            {
                cloudEffect.Play(duration - .2f);
            }

            isTweening = true;
            var item = possessedObjects[0] as ItemDraggable;
            item.transform
                .DOMove(exitPoint.position, duration)
                .OnComplete(() =>
                {
                    isTweening = false;
                    item.ToggleObject(ObjectState.Active, true);
                    // The item is released from this area only if the target accepts it, and just
                    // before the target takes it.
                    if (targetActionArea.CanItemTriggerArea(item))
                    {
                        InterruptAction(item);
                        targetActionArea.TriggerAction(item);
                    }
                });
        }

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            // Example: with three position points, a fourth item is refused.
            if(possessedObjects.Count >= positionPoints.Length)
            {
                return false;
            }

            return base.TriggerAction(item, useTween, desiredPosition);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            ArrangItems();
            // Each stored item is laid out again and then hidden until it is dropped.
            itemDraggable.ToggleObject(ObjectState.InActive, true);
        }
    }
}
