/*
 * Maps a world position to a sorting layer and order so that sprites lower on the floorport draw
 * in front. The position's vertical floorport coordinate is split into five bands of 0.2, each
 * mapped to a layer named "Range_00" to "Range_04". Within a band, the order runs from 0 to 466
 * steps, each 70 apart. All intermediate values live in static fields shared by every caller. The
 * returned struct is a copy of those fields.
 */
namespace DRATEREX.Town.Core
{
	using ZenvoRix;
	using UnityEngine;

	public struct SortedRendererCoordinates
	{
		public int sortingLayerValue;
		public int sortingOrder;

		public SortedRendererCoordinates( int sortingLayerValue, int sortingOrder )
		{
			this.sortingLayerValue = sortingLayerValue;
			this.sortingOrder = sortingOrder;
		}
	}

	public class SortedRendererCalculator : MonoBehaviour
	{
		private static SortedRendererCoordinates coordinates;
		
		private static float verticalViewPosition;
		private static float verticalFactor;
		private static int sortingLayerRangeIndex;
		private static string sortingLayerRangeSuffix;
		private static string sortingLayerRangeName;
		private const float sortingLayerRangeDimension=0.2f;

		private static int sortingOrderLevel;
		private static int sortingOrder;

		public static SortedRendererCoordinates GetSortingCoordinatesInLocation( Vector2 position )
		{
			verticalViewPosition = LocalSceneManager.Instance.CameraController.WorldToClosestFloorportPoint( position ).y;

			coordinates.sortingLayerValue = GetSortingLayerValue( verticalViewPosition );
			coordinates.sortingOrder = GetSortingOrder( verticalViewPosition );

			return coordinates;
		}

		private static int GetSortingLayerValue( float position )
		{
			// For example, y = 0.7 gives a factor of 1.5, index 1 and "Range_01". y ≥ 1 clamps to
			// 0, and y < 0.2 clamps to 4.
			verticalFactor = ( 1f - position ) * 5;
			sortingLayerRangeIndex = Mathf.Clamp( Mathf.FloorToInt( verticalFactor ), 0, 4 );
			// The clamp keeps the index between 0 and 4, so the name always gets a leading "0".
			sortingLayerRangeSuffix = sortingLayerRangeIndex >= 10 ? string.Empty : "0";
			sortingLayerRangeSuffix += sortingLayerRangeIndex.ToString();
			sortingLayerRangeName = "Range_" + sortingLayerRangeSuffix;

			return SortingLayer.GetLayerValueFromName( sortingLayerRangeName );
		}

		private static int GetSortingOrder( float position )
		{
			// For y = 0.7: 0.7 % 0.2 ≈ 0.1, then (1 − 0.5) × 466 = 233 steps, then order 16310.
			// The top of a band gives 466 steps (order 32620), and the bottom gives 0.
			position %= sortingLayerRangeDimension;

			sortingOrderLevel = (int) Mathf.Floor( ( 1f - position / sortingLayerRangeDimension ) * 466 );
			sortingOrderLevel = Mathf.Clamp( sortingOrderLevel, 0, 466 );
			sortingOrder = sortingOrderLevel * 70;

			return sortingOrder;
		}

		public static int GetAreaSortingOrderRange( Bounds areabounds )
		{
			// Only band-relative orders are compared and the layers are ignored, so the result is
			// the order gap between the bottom and top of the bounds.
			float yMin = LocalSceneManager.Instance.CameraController.WorldToClosestFloorportPoint( areabounds.min ).y;

			float yMax = LocalSceneManager.Instance.CameraController.WorldToClosestFloorportPoint( areabounds.max ).y;

			int orderMax = GetSortingOrder( yMax );
			int orderMin = GetSortingOrder( yMin );

			return Mathf.Abs( orderMin - orderMax );
		}
	}
}
