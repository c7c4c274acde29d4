/*
 * A button that needs two taps, driven by touches from DPRaycastReceiver.OnTouch or, when
 * answerBackButton is set, by the Escape key. Toggle(true) slides it to moveInPoint. A first valid
 * tap plays the press sound and starts the wobble on the button and on the optional shadow. A
 * second tap while that wobble is still playing plays the confirm sound, can spin the button and
 * raises OnButtonConfirmed. With oneTap, the first tap confirms at once. Initialize must run
 * before Toggle, because it converts the move points and places the button at moveOutPoint.
 */
using UnityEngine;
using DG.Tweening;
using System;
using ZenvoRix;
using DRATEREX.Base;

namespace DRATEREX.Town.Core
{
	public class MainUIButton : MonoBehaviour, IInitializeable
	{
		public Action OnButtonConfirmed;
		[SerializeField] private UITransformAnimator button;
		[SerializeField] private UITransformAnimator shadow;
		[SerializeField] private ZenvoRix.SoundPlayer soundPlayer;
		[SerializeField] private string soundNamePress;
		[SerializeField] private string soundNameConfirm;

		[SerializeField] private Camera camera;
		[SerializeField] private CheckPositionType moveType;
		[SerializeField] private Vector3 moveInPoint;
		[SerializeField] private Vector3 moveOutPoint;

		[SerializeField] private bool oneTap = false;

		[SerializeField] private bool confirmRotate = true;
		[SerializeField] private bool answerBackButton;

		private Tweener moveTween;

		private bool inScreen;

		public void Initialize()
		{
			// Removing the handler before adding it means repeated Initialize calls still leave
			// only one subscription.
			GetComponent<DPRaycastReceiver>().OnTouch -= OnButtonPressed;
			GetComponent<DPRaycastReceiver>().OnTouch += OnButtonPressed;

			// The points are overwritten in place, so the viewport-to-local conversion is meant to
			// happen once per instance.
			CalculateTweenPoints();
			transform.localPosition = moveOutPoint;
		}

		private void OnDestroy()
		{
			TryKillTween();
		}

		public void Toggle(bool enabled)
		{
			TryKillTween();

			if (enabled)
			{
				// The slide waits 1s and then takes 1s, but inScreen becomes true at once, so taps
				// can register during the delay and the slide.
				moveTween = transform.DOLocalMove(moveInPoint, 1f).SetEase(Ease.OutBack)
					.OnComplete(OnTweenComplete)
					.SetDelay(1f);
			}
			else
			{
				// Hiding snaps straight to the off-screen point with no animation.
				transform.localPosition = moveOutPoint;
			}

			inScreen = enabled;
		}

		private void OnTweenComplete()
		{
			moveTween = null;
		}

		private void TryKillTween()
		{
			if (moveTween != null)
				moveTween.Kill();
		}

		private void CalculateTweenPoints()
		{
			// With ViewPoint, the serialized points are viewport coordinates, for example (0.5,
			// 0.5) for the screen centre, turned into parent-local positions. With LocalPosition
			// they are used unchanged.
			if (moveType == CheckPositionType.ViewPoint)
			{
				moveInPoint = camera.ViewportToWorldPoint(moveInPoint);
				moveInPoint = transform.parent.InverseTransformPoint(moveInPoint);
				moveOutPoint = camera.ViewportToWorldPoint(moveOutPoint);
				moveOutPoint = transform.parent.InverseTransformPoint(moveOutPoint);
			}
		}

		public void Reset()
		{
			button.Reset();
			if (shadow != null)
				shadow.Reset();
		}

		public void OnButtonPressed(DPRaycastHit touch)
		{
			if (CanPress())
			{
				// IsPressedOnce holds only while the first-tap wobble is playing, about 3.75s (1 +
				// 0.5 + 3 × 0.75). A second tap after that counts as a new first tap.
				if (oneTap || IsPressedOnce())
				{
					soundPlayer.Play(soundNameConfirm);
					if (confirmRotate)
					{
						RotateButtonConfirm();
					}
						
					ConfirmButton();
				}
				else
				{
					soundPlayer.Play(soundNamePress);
					RotateButton();
				}
			}
		}

		private bool CanPress()
		{
			// Taps are ignored during the confirm spin, while the button is hidden, while the town
			// is loading, and while either overlay is shown.
			return !IsConfirmed() && InScreen() && !TownLoader.IsLoading() && !DPBase.IsOnScreen && !DPParentsLock.DPParentsLockManager.IsActiveAndVisible;
		}

		public bool InScreen()
		{
			return inScreen;
		}

		private void ConfirmButton()
		{
			if (OnButtonConfirmed != null)
				OnButtonConfirmed();
		}

		private void RotateButton()
		{
			button.RotateButton();
			if (shadow != null)
				shadow.RotateButton();
		}

		private void RotateButtonConfirm()
		{
			button.RotateButtonConfirm();
			if (shadow != null)
				shadow.RotateButtonConfirm();
		}

		private bool IsPressedOnce()
		{
			return button.IsPressedOnce();
		}

		private bool IsConfirmed()
		{
			return button.IsConfirmed();
		}

		private void Update()
		{
			if(answerBackButton && Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape goes through the same checks as a touch and passes an empty hit, which
				// OnButtonPressed never reads.
				OnButtonPressed(new DPRaycastHit());
			}
		}

		private enum CheckPositionType
		{
			ViewPoint,
			LocalPosition
		}

	}
}
