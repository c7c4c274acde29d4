/*
 * A lab machine slot that fills an empty cup placed in it with the configured color and drink
 * effect. Every call to TryFillCup also spawns a color blot, whether or not a cup was filled.
 * While an item is in the slot, its SortingGroup is disabled; the group is re-enabled if the
 * action is interrupted.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class StreetSchoolLabSlot : ActionAreaAttachSlot
	{
		private Color color;
		private DrinkSpecialEffectType drinkEffect;

		public override void Initialize()
		{
			base.Initialize();
			sortAbsoluteInside = true;
		}

		public void SetColor(Color c)
		{
			color = c;
		}

		public void SetDrinkEffect(DrinkSpecialEffectType type)
		{
			drinkEffect = type;
		}

		protected override void OnActionTriggered(ItemDraggable itemDraggable)
		{
			base.OnActionTriggered(itemDraggable);
			ToggleItemSortingGroup(itemDraggable, false);
		}

		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted(itemDraggable);
			ToggleItemSortingGroup(itemDraggable, true);
		}

		private void ToggleItemSortingGroup(ItemDraggable itemDraggable, bool on)
		{
			var sortingGroup = itemDraggable.GetComponent<UnityEngine.Rendering.SortingGroup>();
			if (sortingGroup != null)
			{
				sortingGroup.enabled = on;
			}
		}

		private bool IsEmptyCup(ItemDraggable item)
		{
			// A cup counts as empty only if it is not wrapped, is an ItemDrinkable and reports
			// IsEmpty.
			return !item.IsWrapped() && item is ItemDrinkable && (item as ItemDrinkable).IsEmpty;
		}

		public bool HasEmptyCup(out ItemDraggable item)
		{
			item = null;

			// Only the first possessed object is checked; any others are ignored.
			if (possessedObjects.Count > 0)
			{
				var another = possessedObjects[0] as ItemDraggable;
				if (another != null && IsEmptyCup(another))
				{
					item = another;
				}
			}

			return item != null;
		}

		public void TryFillCup()
		{
			ItemDraggable item;
			if (HasEmptyCup(out item))
			{
				FillCup(item);
			}

			CreateBlot();
		}

		private void FillCup(ItemDraggable item)
		{
			LocalSceneManager.Instance.SoundPlayer.Play("School_LiquidMachine");
			var drinkable = item as ItemDrinkable;

			// Consume runs before Fill, and the effect type is set after filling.
			drinkable.Consume();
			drinkable.Fill(color, true);
			drinkable.EffectType = drinkEffect;
		}

		private void CreateBlot()
		{
			var endPos = transform.position;
			// endPos lies 2.5 units above the slot; it goes to the pool manager with the slot
			// position and the last color set.
			endPos.y += 2.5f;
			ItemBlotPoolManager.Instance.CreateBlot(endPos, transform.position, color);
		}
	}
}
