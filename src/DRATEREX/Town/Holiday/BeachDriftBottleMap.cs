/*
 * Toggles a map open or closed on tap. Each tap plays the animation in the matching direction,
 * resizes the box collider (2.4×1.8 open, 1×1.2 closed) and swaps the sound. isOpen is serialized,
 * so the starting state comes from the scene, and soundId makes sure only this item's latest sound
 * is kept.
 */
using UnityEngine;
using DRATEREX.Town.Street;
using ZenvoRix;
using DG.Tweening;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
	public class BeachDriftBottleMap : ItemDraggable
	{
		[SerializeField]
		private StreetSVGAnimator mapAnimation;
		[SerializeField]
		private bool isOpen;
		[SerializeField]
		private EffectController effect;
		[SerializeField]
		private string openSoundName;
		[SerializeField]
		private string closeSoundName;

		/// <summary>
		/// -1 means no sound has been started; any other value is the handle returned by
		/// PlayCustomItemSound.
		/// </summary>
		private int soundId = -1;
		private BoxCollider2D currentCollider;
		private Vector2 colliderOpenSize;
		private Vector2 colliderCloseSize;

		public bool IsOpen { get { return isOpen; } }

		public override void Initialize()
		{
			base.Initialize();
			// A closed start replays the animation backwards so the visual matches isOpen.
			if (!isOpen)
			{
				PlayAnimation();
			}

			currentCollider = GetComponent<BoxCollider2D>();
			colliderOpenSize = new Vector2(2.4f, 1.8f);
			colliderCloseSize = new Vector2(1f, 1.2f);

			var rayReceiver = GetComponentInChildren<DPRaycastReceiver>();
			rayReceiver.enabled = true;
		}

		protected override void OnItemTap()
		{
			base.OnItemTap();
			// Flipped first so that PlayAnimation and the branch below both see the new state.
			isOpen = !isOpen;
			PlayAnimation();

			if (isOpen)
			{
				currentCollider.size = colliderOpenSize;
				effect.Play(0);
				PlaySound(openSoundName);
			}
			else
			{
				currentCollider.size = colliderCloseSize;
				PlaySound(closeSoundName);
			}
		}

		private void PlayAnimation()
		{
			mapAnimation.direction = isOpen;
			mapAnimation.Restart();
		}

		private void PlaySound(string soundName)
		{
			// Stops the previous clip before starting the next, so open and close sounds never
			// overlap.
			if (soundId > -1)
			{
				ItemSoundManager.Instance.StopCustomItemSound(soundId);
			}
			soundId = ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
		}
	}
}
