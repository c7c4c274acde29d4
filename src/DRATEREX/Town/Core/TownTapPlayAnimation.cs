/*
 * Replays an SVG frame animation, a Unity Animation, or both when the touch receiver reports a tap
 * and release. The tap sound plays for each animation started. Taps are handled only after
 * Initialize has subscribed the handler.
 */
using UnityEngine;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Core {
	public class TownTapPlayAnimation : MonoBehaviour, IInitializeable {

		private enum AnimationMode {
			PlayOnlyWhenIdle,
			AlwayReplay
		}

		[SerializeField]
		private DPRaycastReceiver touchReceiver;

		[SerializeField]
		private StreetSVGAnimator animator;

		[SerializeField]
		private Animation animation;

		[SerializeField]
		private AnimationMode animationMode;

		[SerializeField]
		private string touchSoundName;
		
		public void Initialize() {
			touchReceiver.OnTouchAndRelease += HandleOnTouchAndRelease;
		}
		
		private void HandleOnTouchAndRelease(ZenvoRix.DPRaycastHit touch) {
			// In PlayOnlyWhenIdle mode a tap is ignored while the animation runs. AlwayReplay
			// restarts it from the beginning on every tap.
			if (animator != null && (!animator.isPlaying || 
			    animationMode == AnimationMode.AlwayReplay)) {
				
				animator.Restart();
				PlayTouchSound();
			}

			if (animation != null && (!animation.isPlaying ||
				animationMode == AnimationMode.AlwayReplay)) {

				animation.Play();
				// The sound plays once per animation started, so it plays twice when both
				// animations are set and both start.
				PlayTouchSound();
			}
		}

		private void PlayTouchSound() {
			LocalSceneManager.Instance.SoundPlayer.Play(touchSoundName, transform);
		}

	}
}
