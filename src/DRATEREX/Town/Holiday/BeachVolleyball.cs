/*
 * Plays a volleyball sound once when the ball comes to rest in an attach area it was attached to.
 * Attaches made during town loading are skipped, and so are arrivals while the ball is wrapped.
 */
using UnityEngine;
using DRATEREX.Town.Street;
using ZenvoRix;
using DG.Tweening;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
	internal class BeachVolleyball : ItemDraggable
	{
		public override void OnAttachedToArea(ActionArea area)
		{
			base.OnAttachedToArea(area);

			// Without this check, restoring a saved town would play the sound for every ball it
			// places.
			if (TownLoader.IsLoading())
			{
				return;
			}

			var tempArea = area as ActionAreaAttach;
			if (tempArea != null)
			{
				tempArea.OnItemInPosition += OnBallPositionInArea;
			}
		}

		private void OnBallPositionInArea(ActionAreaAttach area, ItemDraggable item)
		{
			// Another item coming to rest in the area is not the ball's arrival.
			if (item != this)
				return;

			// Unsubscribes first, so each attach triggers this handler at most once, even when
			// wrapped.
			area.OnItemInPosition -= OnBallPositionInArea;

			if (IsWrapped())
				return;

			PlaySound("Beach_Volleyball");
		}

		private void PlaySound(string soundName)
		{
			ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
		}
	}
}
