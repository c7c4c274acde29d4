/*
 * Makes an extinguisher that sprays while dragged. Drag start plays the effect and swaps the idle
 * art for the running art, and drag end reverses this. Both steps are skipped while the item is
 * wrapped. Wrap changes, Reset and Initialize all force the idle state.
 */
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class ItemHolidayForestExtinguisher : ItemDraggable
	{
		[SerializeField] private GameObject svgIdle;
		[SerializeField] private GameObject svgRunning;
		[SerializeField] private EffectController effect;

		public override void Initialize()
		{
			base.Initialize();
			ToggleState(false);
		}

		protected override void HandleOnDragStartSpecificActions()
		{
			base.HandleOnDragStartSpecificActions();
			if (!IsWrapped())
			{
				effect.Play();
				ToggleState(true);
			}
		}

		protected override void HandleOnDragEndSpecificActions()
		{
			base.HandleOnDragEndSpecificActions();
			if (!IsWrapped())
			{
				effect.Stop();
				ToggleState(false);
			}
		}

		protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
		{
			base.OnWrapEffectToggled(wrapped, bySaveData, withChildren);
			// Whether wrapping or unwrapping, the spray stops and the idle art returns.
			effect.Stop();
			ToggleState(false);
		}

		public override void Reset()
		{
			base.Reset();
			effect.Stop();
			ToggleState(false);
		}

		/// <summary>
		/// Exactly one of the two visuals is active at any time.
		/// </summary>
		private void ToggleState(bool isOn)
		{
			svgIdle.SetActive(!isOn);
			svgRunning.SetActive(isOn);
		}
	}
}
