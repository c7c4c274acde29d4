/*
 * Runs a draggable cooking pot. While cooking is switched on, food dropped into the cook area
 * tints the water, and each bubble animator is restarted after a random delay. Each bubble
 * schedules its own next restart when it finishes, until cooking stops. The water tint is
 * multiplied by the colour of each food type not seen before, and the bubbles show a brighter
 * version of that tint. Pending restarts are stored per animator name so that stopping or
 * resetting can cancel all of them. Initialize must run before any cooking, because it creates the
 * food-type list and that dictionary.
 */
namespace DRATEREX.Town.Holiday
{
	using UnityEngine;
	using System.Collections.Generic;
	using SVGImporter;
	using DRATEREX.Town.Core;
	using System.Collections;
	
	public class ItemHolidayForestPot : ItemDraggable
	{
		[SerializeField]
		private ActionAreaAttach cookArea;
		
		[SerializeField]
		private List<SVGRenderer> waterSVGs;
		
		[SerializeField]
		private List<StreetSVGAnimator> cookingAnimations;
		
		[SerializeField]
		private Color defaultColor;
		
		public ItemHolidayForestPot()
		{
		}
		
		public override void Initialize()
		{
			base.Initialize();
			if (Application.isPlaying)
			{
				drag.enabled = true;
				UpdateWaterColor(defaultColor);
				cookedFoodTypes = new List<FoodItemTypes>();
				// Clearing the listeners first keeps a repeated Initialize from registering the
				// completion handler twice on the same animator.
				foreach (StreetSVGAnimator animation in cookingAnimations)
				{
					animation.OnComplete.RemoveAllListeners();
					animation.OnComplete.AddListener(OnBubbleAnimationComplete);
				}
				invokeDic = new Dictionary<string, IEnumerator>();
			}
		}
		
		protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemAttachedToOwnedArea(area, item);
			if (isCooking)
			{
				// The colour is computed before the new food type is recorded, so GetWaterColor
				// still treats this item as new and tints the water with it. Recording it
				// afterwards stops the same type from tinting the water again.
				TryToCook();
				ItemConsumable consumable = item as ItemConsumable;
				if (!cookedFoodTypes.Contains(consumable.FoodType))
				{
					cookedFoodTypes.Add(consumable.FoodType);
				}
			}
		}
		
		public override void OnDetachedFromArea(ActionArea area)
		{
			base.OnDetachedFromArea(area);
			Toggle(false);
		}
		
		public override void Reset()
		{
			base.Reset();
			UpdateWaterColor(defaultColor);
			ClearInvokeDic();
		}
		
		public void Toggle(bool isCook)
		{
			isCooking = isCook;
			if (isCooking)
			{
				TryToCook();
			}
			else
			{
				StopCook();
			}
		}
		
		private void TryToCook()
		{
			Color waterColor = GetWaterColor();
			UpdateWaterColor(waterColor);
			foreach (StreetSVGAnimator animation in cookingAnimations)
			{
				string key = animation.transform.name;
				// Each animator gets its own first delay of 0.5 to 2 seconds, so the bubbles do
				// not start in step. A later call stores its handle under the same name, replacing
				// the earlier one.
				IEnumerator invoke = InvokeHelper.Invoke<StreetSVGAnimator>(PlayBubbleAnimation, animation, Random.Range(0.5f, 2f));
				if (invokeDic.ContainsKey(key))
				{
					InvokeHelper.CancelInvoke(invokeDic[key]);
					invokeDic[key] = invoke;
				}
				else
				{
					invokeDic.Add(key, invoke);
				}
			}
		}
		
		private void PlayBubbleAnimation(StreetSVGAnimator animation)
		{
			animation.Restart();
		}
		
		private void OnBubbleAnimationComplete(StreetSVGAnimator animation)
		{
			if (isCooking)
			{
				// Later rounds use a shorter gap of 0.5 to 1 second. Once cooking is off, the
				// chain ends here. A restart still pending from TryToCook is cancelled first.
				if (invokeDic.ContainsKey(animation.transform.name))
				{
					InvokeHelper.CancelInvoke(invokeDic[animation.transform.name]);
				}
				invokeDic[animation.transform.name] = InvokeHelper.Invoke<StreetSVGAnimator>(PlayBubbleAnimation, animation, Random.Range(0.5f, 1f));
			}
		}
		
		private void StopCook()
		{
			isCooking = false;
			foreach (KeyValuePair<string, IEnumerator> pair in invokeDic)
			{
				InvokeHelper.CancelInvoke(pair.Value);
			}
		}
		
		private void UpdateWaterColor(Color waterColor)
		{
			foreach (SVGRenderer water in waterSVGs)
			{
				water.color = waterColor;
			}
			// Multiplying by white leaves the colour unchanged, so this is the water colour scaled
			// by 1.5, alpha included. For example, (0.4, 0.2, 0.6, 1) becomes (0.6, 0.3, 0.9,
			// 1.5).
			Color bubbleColor = waterColor * Color.white * 1.5f;
			for (int i = 0; i < cookingAnimations.Count; i++)
			{
				cookingAnimations[i].GetComponent<SVGRenderer>().color = bubbleColor;
			}
		}
		
		private Color GetWaterColor()
		{
			Color waterColor = waterSVGs[0].color;
			for (int i = 0; i < cookArea.PossessedObjects.Count; i++)
			{
				ItemConsumable consumable = cookArea.PossessedObjects[i] as ItemConsumable;
				if (!cookedFoodTypes.Contains(consumable.FoodType))
				{
					// Each food type not yet cooked multiplies the current colour by the food
					// colour and by 1.5. For example, a red of 0.8 times a food red of 0.5 gives
					// 0.6. Types already cooked leave the colour as it is.
					waterColor = waterColor * consumable.FoodColor * 1.5f;
				}
			}
			return waterColor;
		}
		
		private void ClearInvokeDic()
		{
			if (invokeDic != null)
			{
				foreach (KeyValuePair<string, IEnumerator> pair in invokeDic)
				{
					InvokeHelper.CancelInvoke(pair.Value);
				}
				invokeDic.Clear();
			}
		}
		
		private bool isCooking;
		
		/// <summary>
		/// Handles of pending bubble restarts, keyed by the animator's object name, so animators
		/// that share a name share one entry.
		/// </summary>
		private Dictionary<string, IEnumerator> invokeDic;
		
		private List<FoodItemTypes> cookedFoodTypes;
	}
}
