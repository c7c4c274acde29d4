/*
 * Door whose visual is a list of StreetSVGAnimator components, played forward to open and backward
 * to close. Touches are blocked until the last listed animator reports completion.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SceneDoorByAnimator : SceneDoorBase
    {
        [EasyEditor.Inspector(group = "Door animators")]
        [SerializeField]
        System.Collections.Generic.List<StreetSVGAnimator> animators = new System.Collections.Generic.List<StreetSVGAnimator>();

        // MARK: SceneDoorBase
        
        protected override void ToggleDoorVisual(bool on){
            PlayDoorAnimation(on);
        }

        protected virtual void PlayDoorAnimation(bool open){
            StreetSVGAnimator lastAnimator = null;

            for (int i = 0; i < animators.Count; i++) {
                StreetSVGAnimator animator;
                animator = animators[i];
                // Opening plays forward from 0. Closing sets direction false and starts from
                // Duration, so the animation runs back to its start.
                animator.direction = open;
                animator.progress = open ? 0 : animator.Duration;
                animator.Play();
                lastAnimator = animator;
            }
            
            // Only the last animator is listened to, and an empty list leaves canInteract
            // unchanged. If durations differ, touches return when that animator finishes, whatever
            // the others are doing.
            if (lastAnimator != null)
            {
                lastAnimator.OnComplete.RemoveListener(OnDoorAnimationComplete);
                lastAnimator.OnComplete.AddListener(OnDoorAnimationComplete);

                canInteract = false;
            }
        }

        protected virtual void OnDoorAnimationComplete(StreetSVGAnimator animator){
            animator.OnComplete.RemoveListener(OnDoorAnimationComplete);
            canInteract = true;
        }
    }
}
