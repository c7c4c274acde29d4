/*
 * Fades a sea overlay to 40% opacity when the conch rests over an area named SeaWaterArea or
 * OtherSeaWaterArea, and sets it solid again on drag start and in Initialize. After a drop, after
 * a state toggle and 0.2 s after Initialize, a raycast just below the raycast point collects
 * areas, and each eligible one is checked by name. The check runs only while the overlay's
 * GameObject is active and the item is not wrapped.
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
	public class BeachConchItem : ItemDraggable
	{
		[SerializeField]
		private SVGRenderer seaSVG;
		private Color underWater = Color.white;
		private Color outWater = new Color(1, 1, 1, 0.4f);

		public override void Initialize()
		{
			base.Initialize();
			seaSVG.color = underWater;

			// Invoke finds the method by its string name, so renaming CheckHooverArea would
			// silently stop this delayed check.
			Invoke("CheckHooverArea", 0.2f);
		}

		protected override void HandleOnDragStartSpecificActions()
		{
			base.HandleOnDragStartSpecificActions();

			seaSVG.color = underWater;
		}

		protected override void HandleOnDragEndSpecificActions()
		{
			base.HandleOnDragEndSpecificActions();
			CheckHooverArea();
		}

		public override void ToggleObject(ObjectState state, bool withChildren = true)
		{
			base.ToggleObject(state, withChildren);

			CheckHooverArea();
		}

		public void CheckWaterArea(ActionArea area)
		{
			if (IsWrapped())
			{
				return;
			}

			// Only these exact GameObject names switch the color. Nothing here sets it solid again
			// except drag start and Initialize.
			if (area.name.Equals("SeaWaterArea") || area.name.Equals("OtherSeaWaterArea"))
			{
				seaSVG.color = outWater;
			}
		}

		private void CheckHooverArea()
		{
			if (!seaSVG.gameObject.activeSelf)
			{
				return;
			}
			List<ActionArea> result;
			// The probe point is 0.1 units below raycastTransform, so it hits the area under the
			// item rather than the item itself.
			if (SortedRaycaster.RaycastForwardUnsorted(raycastTransform.position + Vector3.down * 0.1f, raycastMask, out result))
			{
				foreach (ActionArea area in result)
				{
					// Skips the item's own slots, areas among its children, and areas that refuse
					// this item.
					if (!IsOwnSlot(area) && !IsParentOf(area.transform) && area.CanItemTriggerHooverArea(this))
					{
						CheckWaterArea(area);
					}
				}
			}
		}
	}
}
