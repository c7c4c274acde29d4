/*
 * A penguin wild animal whose active clip pauses at a set frame while a bubble tween pulses, then
 * resumes. No new clip is scheduled while that tween is running.
 */
namespace DRATEREX.Town.Holiday
{
	using UnityEngine;
	using DRATEREX.Town.Core;
	using System.Collections.Generic;
	using DG.Tweening;
	
	public class ItemHolidayMountainPenguin : ItemWildAnimal
	{
		[SerializeField]
		private StreetSVGAnimator bubbleAnimation;
		
		public ItemHolidayMountainPenguin()
		{
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (bubbleTween != null)
			{
				bubbleTween.Kill(false);
				bubbleTween = null;
			}
		}
		
		protected override void TryToPlayRandomAnimation(bool isForce = false, bool isActive = false)
		{
			if (bubbleTween != null && bubbleTween.IsActive())
			{
				return;
			}
			base.TryToPlayRandomAnimation(isForce, isActive);
		}
		
		protected override void PlayAnimationFromList(List<WildAnimalManager.WildAnimalAnimationData> animations)
		{
			base.PlayAnimationFromList(animations);
			svgAnimation.OnFrameChange.RemoveAllListeners();
			// This is a reference comparison, so the frame listener is installed only when the
			// active list itself was chosen.
			if (animations == currentData.activeAnimations)
			{
				svgAnimation.OnFrameChange.AddListener(OnAnimationFrameChange);
			}
		}
		
		private void OnAnimationFrameChange(StreetSVGAnimator animator, int index)
		{
			if (index == 32)
			{
				svgAnimation.Pause();
				bubbleAnimation.transform.localScale = Vector3.one;
				bubbleAnimation.progress = 0f;
				bubbleAnimation.UpdateMesh();
				// Four yoyo loops of 0.5 seconds grow the bubble to 1.2 and back twice, about 2
				// seconds in total.
				bubbleTween = bubbleAnimation.transform.DOScale(1.2f, 0.5f).SetLoops(4, LoopType.Yoyo).SetEase(Ease.InOutQuad);
				bubbleTween.OnComplete(OnBubbleTweenComplete);
			}
		}
		
		private void OnBubbleTweenComplete()
		{
			// Resumes the paused clip and restarts the bubble's own frame animation.
			svgAnimation.Play();
			bubbleAnimation.Restart();
		}
		
		private DG.Tweening.Tweener bubbleTween;
	}
}
