/*
 * Drives a StreetSVGAnimator from taps once Initialize has subscribed to the touch receiver.
 * ToggleDirection mode plays the animation forward and backward on alternate taps while it is
 * idle. TogglePlaying mode stops a running animation or restarts an idle one.
 */
using UnityEngine;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Core {
	public class TownTapToggleAnimation : MonoBehaviour, IInitializeable {

		private enum AnimationType {
			ToggleDirection,
			TogglePlaying
		}

		[SerializeField]
		private DPRaycastReceiver touchReceiver;

		[SerializeField]
		private StreetSVGAnimator animator;

		[SerializeField]
		private AnimationType animationType;

		/// <summary>
		/// Starts false, so the first toggle plays forward from 0.
		/// </summary>
		private bool direction;

		public void Initialize() {
			touchReceiver.OnTouchAndRelease += HandleOnTouchAndRelease;
		}
		
		private void HandleOnTouchAndRelease(ZenvoRix.DPRaycastHit touch) {
			if (animationType == AnimationType.ToggleDirection) {
				// Taps during playback are ignored, letting the current run finish.
				if (!animator.isPlaying) {
					ToggleDirection();
				}
			} else {
				TogglePlaying();
			}		
		}

        private void ToggleDirection() {
            direction = !direction;
            animator.direction = direction;
            // Progress moves to the start point of the new direction, 0 forward and Duration
            // backward, so each run covers the whole animation.
            animator.progress = direction ? 0 : animator.Duration;
            animator.Play();
        }

        private void TogglePlaying() {
        	if (animator.isPlaying) {
        		animator.Stop();
        	} else {
        		// Restart goes through Stop first, which resets progress to the start of the
        		// current direction and resets the loop count before playing.
        		animator.Restart();
        	}
		}
	}
}
