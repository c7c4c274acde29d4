/*
 * Runs a scale area for draggable items; while any big item sits on it, no further item can
 * trigger it. Whenever an item is positioned or an action is interrupted, running tweens are
 * killed. The arrow then rotates to an angle chosen by the item count, and the machine shakes with
 * a sound.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Town.Street
{
    public class WeigherMachine : ActionAreaAttach
    {
        [SerializeField]
		SoundPlayerHelper soundPlayerHelper;
        [SerializeField]
        Transform arrow;
        [SerializeField]
        float oneItemRotation;
        [SerializeField]
        float twoItemRotation;
        [SerializeField]
        float threeItemRotation;
        [SerializeField]
        float duration;

        Tweener arrowTweener;
        Tweener shakeTweener;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Kills the tweens so they stop acting on this destroyed transform.
            KillTween();
        }

        void KillTween()
        {
            if (arrowTweener != null)
                arrowTweener.Kill();
            if (shakeTweener != null)
                shakeTweener.Kill();
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            if (HaveBigItem())
                return false;
            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            KillTween();
            MoveArrow();
            Shake();
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            KillTween();
            MoveArrow();
            Shake();
        }

        void Shake()
        {
	        soundPlayerHelper.PlayByName("WeighingScale");

            // Resets the position first, since a killed shake can leave the body offset and later
            // shakes would drift.
            this.transform.localPosition = Vector3.zero;
            // Shakes vertically only, 0.1 units for half the arrow's duration, with vibrato 10 and
            // no randomness.
            shakeTweener = this.transform.DOShakePosition(duration/2, new Vector3(0, .1f, 00), 10, 0f);
        }

        void MoveArrow()
        {
            // A big item always shows the three-item angle; otherwise 0 items give 0, 1 and 2
            // items use their own angles, and 3 or more use the three-item angle.
            float shakeTo = threeItemRotation;
            if (!HaveBigItem())
            {
                if (possessedObjects.Count == 1)
                    shakeTo = oneItemRotation;
                else if (possessedObjects.Count == 2)
                    shakeTo = twoItemRotation;
                else
                    shakeTo = threeItemRotation;

                if (possessedObjects.Count == 0)
                    shakeTo = 0;
            }

            arrowTweener = arrow.DOLocalRotate(new Vector3(0, 0, shakeTo), duration).SetEase(Ease.OutBounce);
        }

        bool HaveBigItem()
        {
            foreach (SaveableObject o in possessedObjects)
            {
                // Every possessed object is treated as an ItemDraggable.
                if ((o as ItemDraggable).Size == ItemDraggableSize.ItemBig)
                    return true;
            }
            return false;
        }
    }
}
