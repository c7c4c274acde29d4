/*
 * Runs DOTween rotations for a button graphic. One is a wobble: an eased turn to −90°, a 0.5s
 * pause, then easing back through −60° and −30° to 0°. The other is a confirm spin. Starting
 * either one kills whichever is still playing. The IsPressedOnce and IsConfirmed queries report
 * whether each animation is running, and the fields are nulled when an animation completes.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
	public class UITransformAnimator : MonoBehaviour
	{
		private Sequence buttonRotationSequence;
		private Sequence buttonConfirmedSequence;


		public void Reset()
		{
			transform.localEulerAngles = Vector3.zero;
		}

		public void RotateButton()
		{
			TryKillSequence();
			Vector3 angle1 = new Vector3(0f, 0f, -90f);
			Vector3 angle2 = new Vector3(0f, 0f, -60f);
			Vector3 angle3 = new Vector3(0f, 0f, -30f);
			Vector3 angle4 = new Vector3(0f, 0f, 0f);
			buttonRotationSequence = DOTween.Sequence();
			buttonRotationSequence.Append(transform.DORotate(angle1, 1f).SetEase(Ease.OutBounce));
			buttonRotationSequence.AppendInterval(.5f);
			buttonRotationSequence.Append(transform.DORotate(angle2, .75f).SetEase(Ease.OutBounce));
			buttonRotationSequence.Append(transform.DORotate(angle3, .75f).SetEase(Ease.OutBounce));
			buttonRotationSequence.Append(transform.DORotate(angle4, .75f).SetEase(Ease.OutBounce));
			buttonRotationSequence.OnComplete(OnButtonRotateComplete);
		}

		public void RotateButtonConfirm()
		{
			TryKillSequence();
			buttonConfirmedSequence = DOTween.Sequence();
			// LocalAxisAdd adds this angle to the current z, so the spin ends at −720°, two full
			// turns back to upright. For example, z reading 300 (that is, −60°) adds −1020.
			Vector3 angle = new Vector3(0f, 0f, -720f - transform.localEulerAngles.z);
			// SetEase is called on the sequence that Append returns, so InExpo eases the whole
			// sequence.
			buttonConfirmedSequence.Append(transform.DORotate(angle, 1f, RotateMode.LocalAxisAdd)).SetEase(Ease.InExpo);
			buttonConfirmedSequence.OnComplete(OnButtonConfirmRotateComplete);
		}

		public bool IsPressedOnce()
		{
			return buttonRotationSequence != null && buttonRotationSequence.IsPlaying();
		}

		public bool IsConfirmed()
		{
			return buttonConfirmedSequence != null && buttonConfirmedSequence.IsPlaying();
		}

		private void OnDestroy()
		{
			TryKillSequence();
		}

		private void OnButtonRotateComplete()
		{
			buttonRotationSequence = null;
		}

		private void OnButtonConfirmRotateComplete()
		{
			buttonConfirmedSequence = null;
		}

		private void TryKillSequence()
		{
			// Sequences that are paused or already finished are left alone. Only playing ones are
			// killed and cleared.
			if (buttonRotationSequence != null && buttonRotationSequence.IsPlaying())
			{
				buttonRotationSequence.Kill();
				buttonRotationSequence = null;
			}

			if (buttonConfirmedSequence != null && buttonConfirmedSequence.IsPlaying())
			{
				buttonConfirmedSequence.Kill();
				buttonConfirmedSequence = null;
			}
		}
	}
}
