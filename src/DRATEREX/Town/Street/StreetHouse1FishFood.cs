/*
 * Tilts and pours fish food while it is dragged over a fish feed area. Each drag frame that finds
 * the area keeps pouring and pushes the return to upright 0.1 s further away, so pouring stops
 * about 0.1 s after the last frame over the area. The pouring flag keeps the tween, particle and
 * sound from restarting every frame.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1FishFood : ItemDraggableStatic
	{
		[SerializeField] Transform itemmodel;
		[SerializeField] float pouringRotation;
		[SerializeField] Core.EffectController particle;
		ItemDraggable itemDraggable;
		bool pouring;

        int soundID = -1;

		#region INITIALIZATION
		protected override void OnDestroy()
		{
			base.OnDestroy();

			// Stops any tilt tween on the model so it does not outlive the item.
			itemmodel.DOKill();
		}

		protected override void HandleOnDraggingSpecificActions()
		{
			base.HandleOnDraggingSpecificActions();

			List<StreetHouse1FishFeedArea> list;

			if (SortedRaycaster.RaycastForwardUnsorted(transform.position, -1, out list))
			{
				RotateToPouring();
				CancelInvoke("RotateToDefault");
				Invoke("RotateToDefault", 0.1f);
			}
		}

		// SPECIFIC ACTIONS
		void RotateToPouring()
		{
			if (!pouring)
			{
				itemmodel.DOKill();
				itemmodel.DOLocalRotate(new Vector3(0, 0, pouringRotation), 0.3f);
				particle.Play();

				soundID = DRATEREX.Town.Core.ItemSoundManager.Instance.PlayCustomItemSound("FishFood", transform, false);
            }

			pouring = true;
		}

		void RotateToDefault()
		{
			if (pouring)
			{
				itemmodel.DOKill();
				itemmodel.DOLocalRotate(Vector3.zero, 0.3f);
				particle.Stop();
                DRATEREX.Town.Core.ItemSoundManager.Instance.StopCustomItemSound(soundID);
            }

			pouring = false;
		}
        #endregion
	}
}
