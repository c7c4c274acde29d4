/*
 * Makes a floating item that never snaps into areas itself and dips when an animal settles on it.
 * When an animal comes into position on it, running tweens are completed and the item dips 0.3
 * units and back with a splash sound. An animal detaching completes any dip in progress, and Reset
 * stops attach-area sounds and any active drag.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Street;
using ZenvoRix;
using DG.Tweening;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
	public class BeachOnSeaItem : ItemDraggable
	{
		protected override void OnDestroy()
		{
			base.OnDestroy();

			transform.DOKill();
		}

		public override void Reset()
		{
			base.Reset();
			for (int i = 0; i < ownedAreas.Count; ++i)
			{
				if (ownedAreas[i] is StreetStreet1CarAttachArea)
				{
					(ownedAreas[i] as StreetStreet1CarAttachArea).TryStopSound();
				}
			}

			if (drag != null)
			{
				drag.ForceStopDragging();
			}
		}

		public override void TryToAttach(List<System.Type> ignoredAreaTypes, Vector2? desiredPosition, bool useTween = true)
		{
			// This item not need attach behavior
			return;
		}

		protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemInPositionInOwnedArea(area, item);

			if (item is Animal)
			{
				// DOKill(true) completes tweens rather than freezing them, so a repeated dip
				// starts from the resting height.
				transform.DOKill(true);
				PlayShakeEffect();
			}
		}

		protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemDetachedFromOwnedArea(area, item);

			if (item is Animal)
			{
				transform.DOKill(true);
			}
		}

		private void PlayShakeEffect()
		{
			// Two yoyo loops give down then up, 0.3 s each, ending where it started.
			transform.DOLocalMoveY(transform.localPosition.y - 0.3f, 0.3f).SetEase(Ease.InOutQuad).SetLoops(2, LoopType.Yoyo);
			LocalSceneManager.Instance.SoundPlayer.Play("SwimmingPool_SwimmingRing", transform);
		}
	}
}
