/*
 * Animates a seesaw whose two seats are its first two owned areas, left then right. With both
 * seats filled, the body rocks without stopping, and each finished tilt queues the opposite one.
 * When only one seat is filled, or a seat is emptied, the body drops once with a bounce toward the
 * occupied side. Every movement is a single DOTween sequence that turns the body and
 * counter-rotates both seats together, and only one such sequence exists at a time.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetParkSeesaw : StreetParkPlayingDevice
    {
        [SerializeField]
        private Transform seesawBody;

        private float bodyMaxAngle = 12f;
        private float bodyRotationTime = .75f;
        private float bodyDropTime = 1.5f;


        private ActionAreaAttachSlot seatLeft;
        private ActionAreaAttachSlot seatRight;

        private Sequence bodyRotateSequence;


        private bool isToLeft;
        private bool onDestroy;


        public override void Initialize()
        {
            base.Initialize();

            // ownedAreas must hold the left seat at index 0 and the right seat at index 1.
            seatLeft = (ActionAreaAttachSlot)ownedAreas[0];
            seatRight = (ActionAreaAttachSlot)ownedAreas[1];
        }

        private void OnDestroy()
        {
            TryToKillBodyRotateSequence();
            // Set so that detach callbacks fired during teardown start no new tween.
            onDestroy = true;
        }


        private bool AssertBothSeatsTaken()
        {
            return seatLeft.IsSlotTaken() && seatRight.IsSlotTaken();
        }

        private bool AssertSeatLeft(ActionAreaAttach area)
        {
            return seatLeft == area;
        }


        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);

            var leftAttached = AssertSeatLeft(area);
            if (AssertBothSeatsTaken())
            {
                // Rocking starts by tipping toward the seat that was just filled.
                if (leftAttached)
                    RotateFromRightToLeft();
                else
                    RotateFromLeftToRight();
            }
        }

        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);

            if (!AssertBothSeatsTaken())
                DropRotateBody(AssertSeatLeft(area));
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);

            if (!onDestroy)
                DropRotateBody(!AssertSeatLeft(area));
        }


        private void RotateFromLeftToRight()
        {
            // Each tilt's completion calls the opposite tilt, so the rocking runs until another
            // RotateBody call replaces or kills the sequence.
            RotateBodyInLoop(false, RotateFromRightToLeft);
        }

        private void RotateFromRightToLeft()
        {
            RotateBodyInLoop(true, RotateFromLeftToRight);
        }

        private void RotateBodyInLoop(bool toLeft, TweenCallback rotateCallback)
        {
            RotateBody(toLeft, rotateCallback, bodyRotationTime, Ease.InOutSine);
        }


        private void DropRotateBody(bool toLeft)
        {
            if (toLeft)
                DropRotateBodyToLeft();
            else
                DropRotateBodyToRight();
        }

        private void DropRotateBodyToLeft()
        {
            RotateBody(true, null, bodyDropTime, Ease.OutBounce);
        }

        private void DropRotateBodyToRight()
        {
            RotateBody(false, null, bodyDropTime, Ease.OutBounce);
        }


        private void RotateBody(bool toLeft, TweenCallback rotateCallback, float rotationTime, Ease rotationEase)
        {
            // If the body is already moving the same way, the running sequence is kept and only
            // its completion callback is swapped; a drop passes null here, which ends the rocking
            // loop without restarting the motion.
            if (bodyRotateSequence != null && bodyRotateSequence.IsPlaying() && isToLeft == toLeft)
            {
                bodyRotateSequence.OnComplete(rotateCallback);
            }
            else
            {
                isToLeft = toLeft;
                TryToKillBodyRotateSequence();


                float angle = toLeft ? bodyMaxAngle : -bodyMaxAngle;
                // localEulerAngles.z reads in the range 0 to 360, so -12 becomes 348 for the
                // comparison. The sound plays only when the body must move more than 2 degrees, so
                // it stays silent when the body already rests at 348 and is told to go right.
                float endAngle = angle > 0 ? angle : 360 + angle;
                var startAngle = seesawBody.localEulerAngles.z;
                if (Mathf.Abs(startAngle - endAngle) > 2)
                    LocalSceneManager.Instance.SoundPlayer.Play(toLeft ? "Seesaw1" : "Seesaw2", transform);


                var bodyTween = seesawBody.DOLocalRotate(new Vector3(0, 0, angle), rotationTime).SetEase(rotationEase);
                // Seats turn by the opposite angle so they counter the body's tilt.
                var seatLeftTween = seatLeft.transform.DOLocalRotate(new Vector3(0, 0, -angle), rotationTime).SetEase(rotationEase);
                var seatRightTween = seatRight.transform.DOLocalRotate(new Vector3(0, 0, -angle), rotationTime).SetEase(rotationEase);

                bodyRotateSequence = DOTween.Sequence();
                bodyRotateSequence.Append(bodyTween);
                bodyRotateSequence.Join(seatLeftTween);
                bodyRotateSequence.Join(seatRightTween);

                if (rotateCallback != null)
                    bodyRotateSequence.OnComplete(rotateCallback);
            }
        }

        private void TryToKillBodyRotateSequence()
        {
            if (bodyRotateSequence != null && bodyRotateSequence.IsActive())
                bodyRotateSequence.Kill();
        }
    }
}
