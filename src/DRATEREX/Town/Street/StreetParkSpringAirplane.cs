/*
 * Adds a spinning airscrew to the spring ride. While the seat is occupied, the propeller turns a
 * full 360° every 0.6s in a loop. When the seat empties, it eases back to zero rotation over 2s.
 * Its sequence is killed on destroy along with the base spring sequence.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetParkSpringAirplane : StreetParkSpring
    {
        Sequence airscrewSequence;
        [SerializeField]
        Transform airscrewTransform;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            TryToKillSequence(airscrewSequence);
        }

        protected override void DoStartSpringAction()
        {
            PlayAirscrewSequence();
        }

        protected override void DoStopSpringAction()
        {
            StopAirscrewSequence();
        }

        void PlayAirscrewSequence()
        {
            airscrewTransform.localRotation = Quaternion.identity;

            TryToKillSequence(airscrewSequence);

            airscrewSequence = DOTween.Sequence();

            // FastBeyond360 makes the tween cover a whole turn rather than treating 360 as 0.
            // Restart loops keep the spin going in one direction.
            var rotateAirscrew = airscrewTransform
                .DOLocalRotate(new Vector3(0, 0, 360), 0.6f, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear);

            airscrewSequence
                .Append(rotateAirscrew)
                .SetLoops(-1, LoopType.Restart);
        }

        void StopAirscrewSequence()
        {
            TryToKillSequence(airscrewSequence);

            airscrewSequence = DOTween.Sequence();

            var downSeat = airscrewTransform
                .DOLocalRotate(Vector3.zero, 2, RotateMode.Fast)
                .SetEase(Ease.InOutBack);

            airscrewSequence
                .Append(downSeat);
        }
    }
}
