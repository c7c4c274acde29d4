/*
 * Makes a surfboard that plays spray effects and a sound only while it is being dragged. It never
 * snaps into areas itself. Drag start starts every board effect and replaces any previous sound,
 * and drag end stops both. Reset stops attach-area sounds and ends any active drag.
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
	public class BeachSurfboard : ItemDraggable
	{
		[SerializeField] private EffectController[] boardEffect;
		[SerializeField] private string boardSoundName;

		private bool hasAnimal = false;
		/// <summary>
		/// -1 means no sound has been started; otherwise it holds the handle from
		/// PlayCustomItemSound.
		/// </summary>
		private int soundId = -1;

		public override void Initialize()
		{
			base.Initialize();

			// The null check covers an unassigned array only; each element must still be set.
			if (boardEffect != null) StopEffect();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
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
				// Ends a drag in progress so the item does not stay held after a reset.
				drag.ForceStopDragging();
			}
		}

		public override void TryToAttach(List<System.Type> ignoredAreaTypes, Vector2? desiredPosition, bool useTween = true)
		{
			// This item not need attach behavior
			return;
		}

		protected override void HandleOnDragStartSpecificActions()
		{
			base.HandleOnDragStartSpecificActions();

			if (boardEffect != null) PlayEffect();
			PlaySound(boardSoundName);
		}

		protected override void HandleOnDragEndSpecificActions()
		{
			base.HandleOnDragEndSpecificActions();

			if (boardEffect != null) StopEffect();
			StopSound();
		}

		private void OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
		{
			hasAnimal = true;
		}

		private void OnItemDetached(ActionAreaAttach area, ItemDraggable item)
		{
			hasAnimal = false;
		}

		private void PlayEffect()
		{
			for (int i = 0; i < boardEffect.Length; ++i)
			{
				boardEffect[i].Play();
			}
		}

		private void StopEffect()
		{
			for (int i = 0; i < boardEffect.Length; ++i)
			{
				boardEffect[i].Stop();
			}
		}

		private void PlaySound(string soundName)
		{
			// Stops the previous clip first so repeated drags never stack sounds.
			StopSound();
			soundId = ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
		}

		private void StopSound()
		{
			// Only a handle above -1 is passed to StopCustomItemSound.
			if (soundId > -1)
			{
				ItemSoundManager.Instance.StopCustomItemSound(soundId);
			}
		}
	}
}
