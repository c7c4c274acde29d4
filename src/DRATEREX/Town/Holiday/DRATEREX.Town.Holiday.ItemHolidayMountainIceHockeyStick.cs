/*
 * A hockey stick that records its latest positions while dragged, either directly or through an
 * animal's hand. It turns the span of that short path into a push strength.
 */
namespace DRATEREX.Town.Holiday
{
	using UnityEngine;
	using System.Collections.Generic;
	using DRATEREX.Town.Core;
	
	public class ItemHolidayMountainIceHockeyStick : ItemDraggable
	{
		public ItemHolidayMountainIceHockeyStick()
		{
		}
		
		public override void Initialize()
		{
			base.Initialize();
			if (Application.isPlaying)
			{
				positionList = new List<Vector2>();
			}
		}
		
		protected override void HandleOnDraggingSpecificActions()
		{
			base.HandleOnDraggingSpecificActions();
			RecordPath();
		}
		
		protected override void HandleOnDragEndSpecificActions()
		{
			base.HandleOnDragEndSpecificActions();
			ClearPath();
		}
		
		protected override void HandleOnAttachedToAnimalHand(Animal animal)
		{
			base.HandleOnAttachedToAnimalHand(animal);
			parentAnimal = animal;
			// While the stick is held, the animal's drag events take the place of the stick's own.
			// They also make the stick check again for areas it hovers over.
			animal.OnItemDragging += OnAnimalDragging;
			animal.OnItemDragEnd += OnAnimalDraggingEnd;
		}
		
		protected override void HandleOnDetachedFromAnimalHand()
		{
			base.HandleOnDetachedFromAnimalHand();
			parentAnimal.OnItemDragging -= OnAnimalDragging;
			parentAnimal.OnItemDragEnd -= OnAnimalDraggingEnd;
			parentAnimal = null;
		}
		
		private void OnAnimalDragging(ItemDraggable animal)
		{
			RecordPath();
			TriggerHooverAreas();
		}
		
		private void OnAnimalDraggingEnd(ItemDraggable animal)
		{
			ClearPath();
		}
		
		private void RecordPath()
		{
			positionList.Add(transform.position);
			// Keeps at most four samples, because the fifth add removes the oldest.
			if (positionList.Count >= 5)
			{
				positionList.RemoveAt(0);
			}
		}
		
		private void ClearPath()
		{
			positionList.Clear();
		}
		
		public Vector2 GetStrength()
		{
			Vector2 strength = Vector2.zero;
			if (positionList.Count > 1)
			{
				// The strength is the newest sample minus the oldest, doubled. Moving from (0, 0)
				// to (0.3, 0) gives (0.6, 0), and fewer than two samples give zero.
				strength = positionList[positionList.Count - 1] - positionList[0];
			}
			return strength * 2f;
		}
		
		private List<Vector2> positionList;
		
		private Animal parentAnimal;
	}
}
