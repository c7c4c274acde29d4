/*
 * A puck item that shows one graphic from a list, chosen by a saved index. It remembers the skate
 * area it last triggered so that stick pushes can be passed on to it. The index is saved and
 * restored, which redraws the graphic. The bounds of the chosen graphic are used to test whether a
 * point lies on the puck.
 */
namespace DRATEREX.Town.Holiday
{
	using UnityEngine;
	using SVGImporter;
	using System;
	using System.Collections.Generic;
	using DRATEREX.Town.Core;
	
	public class ItemHolidayMountainIceHockey : ItemDraggable
	{
		[SerializeField]
		private SVGRenderer svgRender;
		
		[SerializeField]
		private List<SVGAsset> svgList;
		
		[SerializeField]
		protected int svgIndex;
		
		public ItemHolidayMountainIceHockey()
		{
		}
		
		public override void OnItemTriggeredArea(ActionArea area)
		{
			base.OnItemTriggeredArea(area);
			if (area is HolidayMountainSkateArea)
			{
				skateArea = area as HolidayMountainSkateArea;
			}
		}
		
		public override void OnDetachedFromArea(ActionArea area)
		{
			base.OnDetachedFromArea(area);
			skateArea = null;
		}
		
		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);
			svgIndex = (data as IceHockeySaveData).SVGIndex;
			UpdateVisual();
		}
		
		public override SaveData GetSaveData()
		{
			IceHockeySaveData saveData = new IceHockeySaveData((ItemSaveData)base.GetSaveData());
			saveData.SVGIndex = svgIndex;
			return saveData;
		}
		
		public bool IsPointInOwnArea(Vector3 position)
		{
			position = (Vector2)position;
			// The graphic's bounds are moved to the item's world position and flattened to z 0
			// before the test. For example, a 1x1 graphic centred on the origin, on a puck at (3,
			// 2), covers x from 2.5 to 3.5. Scale and rotation are not applied.
			bounds = currentGraphic.bounds;
			bounds.center = bounds.center + transform.position;
			bounds.max = (Vector2)bounds.max;
			bounds.min = (Vector2)bounds.min;
			return bounds.Contains(position);
		}
		
		public void OnStickInCheckArea(Vector2 strength)
		{
			if (skateArea != null)
			{
				// Pushes work only while a skate area is known, and detaching from an area clears
				// it.
				skateArea.OnItemBePushed(this, strength);
			}
		}
		
		private void OnValidate()
		{
			UpdateVisual();
		}
		
		protected virtual void UpdateVisual()
		{
			// An out-of-range index logs an error and keeps the previous graphic.
			if (svgIndex >= svgList.Count || svgIndex < 0)
			{
				Debug.LogError("Can not find SVGAsset at " + svgIndex);
			}
			else
			{
				currentGraphic = svgList[svgIndex];
				svgRender.vectorGraphics = currentGraphic;
			}
		}
		
		private SVGAsset currentGraphic;
		
		private Bounds bounds;
		
		private HolidayMountainSkateArea skateArea;
	}
}
