/*
 * Makes a megaphone mirror itself in a left hand and toggle its effect and sound on tap. A tap is
 * ignored while wrapped or while any of its custom sounds is still playing, so a clip cannot be
 * retriggered mid-play. Deactivation and any wrap change force the effect off.
 */
using UnityEngine;
using DRATEREX.Town.Street;
using ZenvoRix;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
	public class BeachMegaphoneItem : ItemDraggable
	{
		[SerializeField]
		private EffectController effect;

		private bool isOn = false;

		public override Vector3 GetRotationByType(ItemRotationType itemRotationType)
		{
			var fixRotation = base.GetRotationByType(itemRotationType);

			if (IsWrapped())
				return fixRotation;

			switch (itemRotationType)
			{
				case ItemRotationType.LeftHand:
					// The item is mirrored around y so it faces the right way in a left hand.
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
					// Applies the same mirroring immediately when the item enters a left-hand
					// slot.
					transform.localEulerAngles = transform.localEulerAngles.CopyChangeY(180);
				}
			}
		}

		public override void ToggleObject(ObjectState state, bool withChildren = true)
		{
			base.ToggleObject(state, withChildren);

			if (state == ObjectState.InActive || state == ObjectState.InActiveAndHiding)
			{
				isOn = false;
				ToggleEffect(isOn);
			}
		}

		protected override void OnItemTap()
		{
			base.OnItemTap();
			if (IsWrapped())
			{
				return;
			}

			// While any of its sounds is playing the tap is ignored, which also leaves isOn
			// unchanged.
			foreach (var sound in customSounds)
			{
				if (ItemSoundManager.Instance.IsSoundPlaying(sound.name))
				{
					return;
				}
			}

			// Every accepted tap flips isOn but always plays customSounds[0], so at least one
			// custom sound is required.
			isOn = !isOn;
			ToggleEffect(isOn);
			ItemSoundManager.Instance.PlayCustomItemSound(customSounds[0].name, transform, true);
		}

		protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
		{
			base.OnWrapEffectToggled(wrapped, bySaveData, withChildren);
			// Wrapping or unwrapping always resets the item to off.
			isOn = false;
			ToggleEffect(isOn);
		}

		private void ToggleEffect(bool on)
		{
			if (on)
			{
				effect.Play();
			}
			else
			{
				effect.Stop();
			}
		}
	}
}
