/*
 * Sends an item down a slide and then makes it jump off into a linked area. The first owned area
 * is the slot that starts the ride and the second is the link area where the item lands; the
 * marker positions are read once in Initialize. Placing an item in the slot plays a two-step slide
 * followed by a jump, and at the end the item is released from the slot and handed to the link.
 * Detaching an item from the slot kills whatever part of the ride is running.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetParkSlide : StreetParkPlayingDevice
    {
        [SerializeField]
        private Transform slideEndPoint;
        [SerializeField]
        private Transform slideExitPoint;

        [SerializeField]
        private Transform slideItemEndPoint;
        [SerializeField]
        private Transform slideItemExitPoint;


        private Vector3 slideEndPosition;
        private Vector3 slideExitPosition;

        private Vector3 slideItemEndPosition;
        private Vector3 slideItemExitPosition;


        private ActionAreaAttachSlot slideSlot;
        private ActionAreaLink slideLink;
        private Sequence slideSequence;


        public override void Initialize()
        {
            base.Initialize();

            slideSlot = (ActionAreaAttachSlot)ownedAreas[0];
            slideLink = (ActionAreaLink)ownedAreas[1];


            // World positions are copied once here, so markers that move later are not followed.
            slideEndPosition = slideEndPoint.position;
            slideExitPosition = slideExitPoint.position;

            slideItemEndPosition = slideItemEndPoint.position;
            slideItemExitPosition = slideItemExitPoint.position;
        }

        private void OnDestroy()
        {
            TryKillSlideSequence();
        }


        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);

            if (AssertAreaIsSlideSlot(area))
            {
                StartSlideSequence(item);
                LocalSceneManager.Instance.SoundPlayer.Play("Slide", transform);
            }
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);

            // The slide sound stops on a detach from either owned area, but the sequence is killed
            // only for the slot.
            LocalSceneManager.Instance.SoundPlayer.Stop("Slide");
            if (AssertAreaIsSlideSlot(area))
                TryKillSlideSequence();
        }


        private bool AssertAreaIsSlideSlot(ActionAreaAttach area)
        {
            return slideSlot == area;
        }


        private void StartSlideSequence(ItemDraggable item)
        {
            TryKillSlideSequence();
            slideSequence = DOTween.Sequence();


            var cachedTransform = item.transform;

            var rotation_0 = cachedTransform.DORotate(new Vector3(0, 0, 20), .6f).SetEase(Ease.OutQuad);

            bool itemIsAnimal = item.Size == ItemDraggableSize.Animal;
            // Animals and other items follow separate end and exit markers.
            Vector2 slideEndPos = itemIsAnimal ? slideEndPosition : slideItemEndPosition;
            Vector2 gravityEndPos = itemIsAnimal ? slideExitPosition : slideItemExitPosition;
            var position_0 = cachedTransform.DOMove(cachedTransform.position.CopyChangeXY(slideEndPos.x, slideEndPos.y), 1).SetEase(Ease.InQuad);

            var rotation_1 = cachedTransform.DORotate(Vector3.zero, .3f).SetEase(Ease.OutQuad);
            var position_1 = cachedTransform.DOMove(cachedTransform.position.CopyChangeXY(gravityEndPos.x, gravityEndPos.y), .3f).SetEase(Ease.InOutQuad);


            // Step one lasts 1 s: a 0.6 s tilt to 20 degrees runs alongside an accelerating move
            // to the end point. Step two levels the item off and moves it to the exit point, both
            // in 0.3 s, for 1.3 s in all.
            slideSequence.Append(rotation_0);
            slideSequence.Join(position_0);

            slideSequence.Append(rotation_1);
            slideSequence.Join(position_1);

            slideSequence.OnComplete(delegate
            {
                StartJumpOutSequence(item);
            });
        }

        private void StartJumpOutSequence(ItemDraggable item)
        {
            if (item is Animal)
                (item as Animal).AnimalLimpManager.SetPose(AnimalLimpManager.AnimalPose.Normal);

            // The jump is stored in slideSequence, so a detach during the jump kills it as well.
            TryKillSlideSequence();

            var cachedTransform = item.transform;

            Vector3 endPos = GetRandomPositionInSlideLink();
            // Keeps the item's depth; only x and y come from the random point inside the link
            // collider's bounds.
            endPos.z = cachedTransform.position.z;
            slideSequence = cachedTransform.DOJump(endPos, jumpPower: 3, numJumps: 0, duration: .6f);
            slideSequence.OnComplete(delegate
            {
                OnJumpOutSequenceComplete(item);
            });
        }

        private void OnJumpOutSequenceComplete(ItemDraggable draggableObject)
        {
            // Ends the slot's hold on the item, then passes it to the link area as its new action.
            slideSlot.InterruptAction(draggableObject);
            slideLink.TriggerAction(draggableObject);
        }


        private Vector2 GetRandomPositionInSlideLink()
        {
            var leftBottom = slideLink.AreaCollider.bounds.min;
            var rightTop = slideLink.AreaCollider.bounds.max;

            return new Vector2(Random.Range(leftBottom.x, rightTop.x), Random.Range(leftBottom.y, rightTop.y));
        }


        private void TryKillSlideSequence()
        {
            if (slideSequence != null && slideSequence.IsActive())
                slideSequence.Kill();
        }
    }
}
