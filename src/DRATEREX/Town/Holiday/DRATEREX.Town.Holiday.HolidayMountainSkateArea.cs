/*
 * The ice of the rink. A puck lying on it slides when a stick pushes it: it glides the push's
 * length, slowing down, and stops at the edge of the ice. Another puck lying where it stops is
 * pushed on in the same way.
 */
namespace DRATEREX.Town.Holiday
{
	using UnityEngine;
	using DG.Tweening;
	using DRATEREX.Town.Core;

	public class HolidayMountainSkateArea : ActionAreaAttach
	{
		private const float slideTime = 0.6f;

		public void OnItemBePushed(ItemHolidayMountainIceHockey puck, Vector2 strength)
		{
			Vector2 target = Slide(puck, strength);
			foreach (SaveableObject possessedObject in possessedObjects)
			{
				ItemHolidayMountainIceHockey other = possessedObject as ItemHolidayMountainIceHockey;
				if (other != null && other != puck && other.IsPointInOwnArea(target))
				{
					Slide(other, strength);
				}
			}
		}

		private Vector2 Slide(ItemHolidayMountainIceHockey puck, Vector2 strength)
		{
			Vector2 target = GetItemTargetPosition(puck, (Vector2)puck.transform.position + strength);
			puck.transform.DOKill();
			puck.transform.DOMove(new Vector3(target.x, target.y, puck.transform.position.z), slideTime)
				.SetEase(Ease.OutQuad)
				.OnComplete(() => SortInArea(puck, target));
			return target;
		}
	}
}
