/*
 * Flies an attached passenger from a stop point to a fly point, then lets the plane be dragged
 * while it bobs. The in-position event moves the plane and scales it to half size, and empties the
 * animal's hands. Dragging and bobbing turn on only when the scale tween completes. Detaching
 * restores the hands, turns off dragging and tweens the plane back. When a saved passenger is
 * already aboard, a short delayed check resumes flying.
 */
using System.Collections;
using DRATEREX.Town.Street;
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class BeachFlyPlane : SaveableObjectStatic
	{
		[SerializeField] private StreetStreet1CarAttachArea animalAttachArea;
		[SerializeField] private Transform originalPosition;
		[SerializeField] private Transform flyPosition;
		[SerializeField] private Transform thePlane;

		/// <summary>
		/// Time scale of the bob: at a fixed x, one sine period takes 0.3·2π ≈ 1.88 s.
		/// </summary>
		private const float WAVE_CYCLE = 0.3f;
		/// <summary>
		/// Spatial scale of the bob, so planes at different x positions are out of phase.
		/// </summary>
		private const float WAVE_LENGTH = 0.2f;
		private const float WAVE_HEIGHT = 0.1f;

		private Transform myTransform;
		private bool isFly = false;
		private ZenvoRix.DPDrag2D currentDrag;
		private ItemDraggable currentAttachItem;
		private Collider2D currentDragCollider;
		private Vector3 offsetVector = Vector3.zero;

		public override void Initialize()
		{
			base.Initialize();

			animalAttachArea.OnItemAttached += OnItemAttached;
			animalAttachArea.OnItemInPosition += OnItemInPosition;
			animalAttachArea.OnItemDetached += OnItemDetached;

			// All tweens, bobbing and drag act on the plane child, not on this object.
			myTransform = thePlane;

			currentDragCollider = thePlane.GetComponent<Collider2D>();
			// The collider stays off until the plane reaches the fly point, so it cannot be
			// grabbed while parked.
			currentDragCollider.enabled = false;

			currentDrag = thePlane.GetComponent<ZenvoRix.DPDrag2D>();
			currentDrag.OnDragStart += OnDragStart;
			currentDrag.OnDragEnd += OnDragEnd;

			SetDragState(false);
			currentAttachItem = null;

			if (this.gameObject.activeSelf)
			{
				// WAVE_HEIGHT (0.1) is reused here as the delay in seconds. StartCoroutine needs
				// an active object.
				StartCoroutine(DelayCheckFlyPlane(WAVE_HEIGHT));
			}
		}

		private void Update()
		{
			if (isFly)
			{
				// The phase moves with both time and x, so the bob travels like a wave. The
				// amplitude is ±0.1.
				offsetVector.y = Mathf.Sin(-Time.time / WAVE_CYCLE + (myTransform.position.x / WAVE_LENGTH)) * WAVE_HEIGHT;
				// Each frame the offset is added to the current position, with the step capped at
				// Time.smoothDeltaTime units. The height therefore follows a running sum of the
				// sine, not the sine itself.
				myTransform.position = Vector3.MoveTowards(myTransform.position, myTransform.position + offsetVector, Time.smoothDeltaTime);
			}
		}

		protected void OnDestroy()
		{
			currentDrag.OnDragStart -= OnDragStart;
			currentDrag.OnDragEnd -= OnDragEnd;

			myTransform.DOKill();
		}

		public override void Reset()
		{
			base.Reset();
			// Stops sounds on any owned car-style attach areas so none keep playing after a reset.
			for (int i = 0; i < ownedAreas.Count; ++i)
			{
				if (ownedAreas[i] is StreetStreet1CarAttachArea)
				{
					(ownedAreas[i] as StreetStreet1CarAttachArea).TryStopSound();
				}
			}
		}

		public override void ToggleObject(ObjectState state, bool withChildren = true)
		{
			base.ToggleObject(state, withChildren);
		}

		private void OnDragStart(ZenvoRix.DPDrag drag)
		{
			// The camera follows the passenger only while the plane is being dragged.
			if (currentAttachItem)
				LocalSceneManager.Instance.CameraController.AddDynamicTarget(currentAttachItem);
		}

		private void OnDragEnd(ZenvoRix.DPDrag drag)
		{
			if (currentAttachItem)
				LocalSceneManager.Instance.CameraController.RemoveDynamicTarget(currentAttachItem);
		}

		private void OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
		{
			if (flyPosition == null)
			{
				// Falls back to a sibling named FlyAttachPosition under the plane's parent.
				flyPosition = myTransform.parent.Find("FlyAttachPosition");
			}

			myTransform.DOKill();
			// The move takes 0.9 s and the scale 1 s, so the OnComplete below fires after both
			// finish.
			myTransform.DOMove(flyPosition.position, 0.9f);
			myTransform.DOScale(0.5f, 1f).OnComplete(() =>
			{
				SetDragState(true);
				isFly = true;
			});

			// Both hands are emptied and disabled so held items do not fly along.
			ReleaseAnimalHandItem(item);

			currentAttachItem = item;
			SetAnimalFaceState(item, true);
		}

		private void OnItemAttached(ActionAreaAttach area, ItemDraggable item)
		{
			myTransform.DOKill();
		}

		private void OnItemDetached(ActionAreaAttach area, ItemDraggable item)
		{
			if (originalPosition == null)
			{
				originalPosition = myTransform.parent.Find("StopAttachPosition");
			}
			// Distance from the plane to the stop point. It is used as the
			// return duration, giving a return of about one unit per second.
			float distance = Vector2.Distance(originalPosition.position, myTransform.position);

			if (gameObject.activeInHierarchy)
			{
				// Without an active hierarchy no coroutine can start, and the plane stays where it
				// is.
				StartCoroutine(DelayStartBack(distance));
			}

			SetAnimalFaceState(item, false);
			SetDragState(false);
			RestoreAnimalHand(item);

			LocalSceneManager.Instance.CameraController.RemoveDynamicTarget(item);
			currentAttachItem = null;
		}

		private IEnumerator DelayStartBack(float moveTime)
		{
			// Waits one frame so PossessedObjects no longer lists the detached item when isFly is
			// recomputed.
			yield return null;

			isFly = (animalAttachArea.PossessedObjects.Count > 0);

			myTransform.DOKill();
			myTransform.DOMove(originalPosition.position, moveTime)
				.OnComplete(() =>
				{
					// Re-sorts drawing order once the plane is back at the stop point.
					ObjectSorter.SortInArea(this, thePlane.position);
				});
			myTransform.DOScale(1f, moveTime);
		}

		private IEnumerator DelayCheckFlyPlane(float delayTime)
		{
			yield return new WaitForSeconds(delayTime);
			isFly = (animalAttachArea.PossessedObjects.Count > 0);
			if (isFly)
			{
				ReleaseAnimalHandItem(animalAttachArea.PossessedObjects[0]);
			}
		}

		private void SetAnimalFaceState(ItemDraggable item, bool bHappy)
		{
			Animal animal = item as Animal;
			if (animal != null)
			{
				// In both cases the face is set to Happy: immediately on boarding, and with 0.5 on
				// leaving.
				float time = (bHappy) ? 0 : 0.5f;
				animal.AnimalVisual.SetFace(AnimalFaceType.Happy, time);
			}
		}

		private void ReleaseAnimalHandItem(SaveableObject item)
		{
			Animal animal = item as Animal;
			if (animal != null)
			{
				ActionAreaAnimalHandSlot handSlot = animal.RightHandArea;
				TryToReleaseHandItem(handSlot);
				handSlot = animal.LeftHandArea;
				TryToReleaseHandItem(handSlot);
			}
		}

		private void RestoreAnimalHand(SaveableObject item)
		{
			Animal animal = item as Animal;
			if (animal != null)
			{
				ActionAreaAnimalHandSlot handSlot = animal.RightHandArea;
				RestoreHand(handSlot);
				handSlot = animal.LeftHandArea;
				RestoreHand(handSlot);
			}
		}

		private void TryToReleaseHandItem(ActionAreaAnimalHandSlot handSlot)
		{
			// The loop ends only because RedirectCurrentItem removes the item from
			// PossessedObjects.
			while (handSlot.PossessedObjects.Count > 0)
			{
				handSlot.RedirectCurrentItem(handSlot.PossessedObjects[0] as ItemDraggable);
			}
			// The slot is disabled so nothing can be put into the hand during the flight.
			handSlot.ToggleArea(ObjectState.InActive);
		}

		private void RestoreHand(ActionAreaAnimalHandSlot handSlot)
		{
			handSlot.ToggleArea(ObjectState.Active);
		}

		private void SetDragState(bool bCanDrag)
		{
			if (currentDrag != null)
			{
				currentDrag.Settings.autoStartStop = bCanDrag;
				currentDragCollider.enabled = bCanDrag;

				// Disabling the collider alone would not end a drag already in progress, so it is
				// stopped explicitly.
				if (bCanDrag == false && currentDrag.State == ZenvoRix.DPDrag.DragState.Dragging)
				{
					currentDrag.ForceStopDragging();
				}
				ObjectSorter.SortInArea(this, thePlane.position);
			}
		}
	}
}
