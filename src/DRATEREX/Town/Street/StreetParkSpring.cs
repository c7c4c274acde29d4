/*
 * Animates a park spring ride. When an item settles in the seat slot, the seat bobs down and up
 * while the spring squashes, and a sound starts shortly after. When the item leaves, both spring
 * back with an elastic ease and the pending or playing sound is cancelled. Only one springSequence
 * is live at a time, because every play, stop and destroy kills the previous one first. Subclasses
 * add their own motion through DoStartSpringAction and DoStopSpringAction, which run after the
 * spring starts or stops.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetParkSpring : StreetParkPlayingDevice
    {
        [SerializeField]
        private ActionAreaAttachSlot seatSlot;
        private Sequence springSequence;
        [SerializeField]
        private Transform seatTransform;
        [SerializeField]
        private Transform springTransform;
        private float springScaleMinY = 0.6f;
        private float seatPositionMinY;
        private Vector3 seatDefaultPosition;

        private int soundID;
        private bool onDestroy;
        private System.Collections.IEnumerator cacheInvoke;

        public override void Initialize()
        {
            base.Initialize();

            // Replaces the serialized value with the first owned area set up by the base
            // Initialize. If that area is not an ActionAreaAttachSlot, the field becomes null.
            seatSlot = ownedAreas[0] as ActionAreaAttachSlot;

            seatDefaultPosition = seatTransform.localPosition;
            // Must run after seatDefaultPosition is stored, because the lowest point is measured
            // from it.
            seatPositionMinY = CalculateSeatPositionMinY();
        }

        float CalculateSeatPositionMinY()
        {
            // The lowest seat Y is the resting Y minus half the spring renderer's height. Example:
            // a resting Y of 2.0 with a Y extent of 0.5 gives 1.5.
            return seatDefaultPosition.y - springTransform.GetComponent<Renderer>().bounds.extents.y;
        }

        void PlaySpringSequence()
        {
            // Snaps back to the rest pose before building the loop, so the yoyo always swings
            // between the same two poses even if a stop tween was midway.
            seatTransform.localPosition = seatDefaultPosition;
            springTransform.localScale = Vector3.one;
            
            TryToKillSequence(springSequence);

            springSequence = DOTween.Sequence();

            var upSeat = seatTransform
                .DOLocalMoveY(seatPositionMinY, 0.344f)
                .SetEase(Ease.InOutQuad);
            var squeezeSpring = springTransform
                .DOScaleY(springScaleMinY, 0.344f)
                .SetEase(Ease.InOutQuad);

            // The seat move and the spring squeeze run together for 0.344s and yoyo indefinitely,
            // until the next stop, play or destroy kills them.
            springSequence
                .Append(upSeat)
                .Join(squeezeSpring)
                .SetLoops(-1, LoopType.Yoyo);
        }

        void StopSpringSequence()
        {
            TryToKillSequence(springSequence);

            springSequence = DOTween.Sequence();

            var downSeat = seatTransform
                .DOLocalMoveY(seatDefaultPosition.y, 2)
                .SetEase(Ease.OutElastic);
            var resetSpring = springTransform
                .DOScaleY(1, 2)
                .SetEase(Ease.OutElastic);

            springSequence
                .Append(downSeat)
                .Join(resetSpring);
        }

        virtual protected void DoStartSpringAction()
        {

        }

        virtual protected void DoStopSpringAction()
        {

        }

        protected virtual void OnDestroy()
        {
            TryToKillSequence(springSequence);

            // Once set, this flag makes the detach handler skip its work during teardown, so no
            // new tween or sound call starts on a destroyed ride.
            onDestroy = true;
        }

        /// <summary>
        /// Kills only a live sequence; a null or already killed sequence is ignored.
        /// </summary>
        protected void TryToKillSequence(Sequence sequence)
        {
            if (sequence != null && sequence.IsActive())
            {
                sequence.Kill();
            }
        }

        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);

            if (area == seatSlot)
            {
                PlaySpringSequence();
                // The sound starts 0.2s later. The handle is kept so that a detach before then can
                // cancel it.
                cacheInvoke = InvokeHelper.Invoke(new System.Action(PlaySound), 0.2f);
                DoStartSpringAction();
            }
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);

            if (!onDestroy && area == seatSlot)
            {
                StopSpringSequence();
                if (cacheInvoke != null) { InvokeHelper.CancelInvoke(cacheInvoke); }
                // soundID holds the sound started by PlaySound.
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID, -1f);
                DoStopSpringAction();
            }
        }

        private void PlaySound()
        {
            soundID = LocalSceneManager.Instance.SoundPlayer.Play("SpringRider", transform);
        }
    }
}
