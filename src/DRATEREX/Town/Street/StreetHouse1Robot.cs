/*
 * Robot toy that, on a drag start while unwrapped, plays both hand animators, eye animation index
 * 0 and the Robot sound. The sound's id is not kept, so nothing here stops that sound.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1Robot : DRATEREX.Town.Core.ItemDraggable
    {
        [SerializeField]
        private DRATEREX.Town.Core.StreetSVGAnimator leftHand;

        [SerializeField]
        private DRATEREX.Town.Core.StreetSVGAnimator rightHand;

        [SerializeField]
        private SVGFrameAnimatorHelper eyes;

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            if(!IsWrapped())
            {
                PlayRobotAnimation();
            }
        }

        void PlayRobotAnimation()
        {
            leftHand.Play();
            rightHand.Play();
            eyes.PlayIndex(0);
            Core.ItemSoundManager.Instance.PlayCustomItemSound("Robot", transform, false);
        }
    }
}
