/*
 * Makes a net that an animal holds to catch wild animals. While it is in a hand and holds fewer
 * than three catches, every FixedUpdate and every hover trigger raycasts from catchPoint. A wild
 * animal found there through its checking area is caught into catchArea, unless it is being
 * dragged or is not left of the catch point. A net in a left hand is mirrored around y.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class ItemHolidayButterflyNet : ItemDraggable
	{
		[SerializeField] private Transform catchPoint;
		[SerializeField] private ActionAreaAttach catchArea;

		/// <summary>
		/// Set by the hand attach and detach hooks. It gates the polling in FixedUpdate.
		/// </summary>
		private bool isInHand = false;

		public override Vector3 GetRotationByType(ItemRotationType itemRotationType)
		{
			var fixRotation = base.GetRotationByType(itemRotationType);

			if (IsWrapped())
				return fixRotation;
			switch (itemRotationType)
			{
				case ItemRotationType.LeftHand:
					fixRotation.y = 180;
					break;
			}
			return fixRotation;
		}

		public override void OnItemTriggeredArea(ActionArea area)
		{
			base.OnItemTriggeredArea(area);

			if (IsWrapped())
			{
				return;
			}

			if (area is ActionAreaAnimalHandSlot)
			{
				if ((area as ActionAreaAnimalHandSlot).HandSide == AnimalHandSide.Left)
				{
					transform.localEulerAngles = transform.localEulerAngles.CopyChangeY(180);
				}
			}
		}

		protected override void HandleOnAttachedToAnimalHand(Animal animal)
		{
			base.HandleOnAttachedToAnimalHand(animal);
			isInHand = true;
		}

		protected override void HandleOnDetachedFromAnimalHand()
		{
			base.HandleOnDetachedFromAnimalHand();
			isInHand = false;
		}

		protected override void TriggerHooverAreas()
		{
			base.TriggerHooverAreas();
			CheckWildAnimalArea();
		}

		private void CheckWildAnimalArea()
		{
			if (SortedRaycaster.RaycastForwardUnsorted(catchPoint.position, raycastMask, out List<ActionArea> areas))
			{
				foreach (ActionArea area in areas)
				{
					if (!IsOwnSlot(area) && !IsParentOf(area.transform) && area.CanItemTriggerHooverArea(this))
					{
						if (!IsWrapped())
						{
							TryToCatchWildAnimal(area);
						}
					}
				}
			}
		}

		private void TryToCatchWildAnimal(ActionArea area)
		{
			// At most three catches: with three already held, nothing more is caught.
			if (catchArea.PossessedObjects.Count < 3 && area is WildAnimalCatchCheckingArea)
			{
				var tempArea = area as WildAnimalCatchCheckingArea;
				var wildAnimal = tempArea.GetWildAnimal();
				if (!wildAnimal.IsBeDragging)
				{
					var objPosition = catchPoint.position;
					// Strictly greater than zero: the animal must be left of the catch point, and
					// an animal at equal x is not caught.
					if (objPosition.x - wildAnimal.transform.position.x > 0)
					{
						wildAnimal.BeCatched(catchArea);
					}
				}
			}
		}

		/// <summary>
		/// Polls every physics step while the net is held, so animals passing under it are caught
		/// without a drop.
		/// </summary>
		void FixedUpdate()
		{
			if (isInHand && catchArea.PossessedObjects.Count < 3)
			{
				CheckWildAnimalArea();
			}
		}
	}
}
