namespace DRATEREX.Town.Core
{
	using System;
	using System.Collections.Generic;
	using ZenvoRix;
	using UnityEngine;

	public class SortedRaycaster
	{

		private const float raycastDistance=100;

		/*
		 * RaycastForwardSorted
		 * 
		 * This casts forward through the scene, and all returned elements 
		 * have already been sorted. 
		 * 
		 * */
		public static bool RaycastForwardSorted<T>( Vector2 origin, int mask, out List<T> targets, out List<RaycastHit2D> hits ) where T : IDPRaycastReceiverSortingProxy
		{

			return RaycastAllTargets<T>( origin, Vector2.zero, mask,true, out targets, out hits );

		}
		/*
		 * RaycastForwardSorted
		 * 
		 * This works like the above, but with multiple raycasting points instead of only one. 
		 * It makes the process slower because there's up to x-times more raycasts, and multiple sortings.
		 * 
		 * */
		public static bool RaycastForwardSorted<T>( Vector2[] origins, int mask, out List<T> targets, out List<RaycastHit2D> hits ) where T : IDPRaycastReceiverSortingProxy
		{

			return RaycastAllTargets<T>( origins, Vector2.zero, mask, true, out targets, out hits );

		}

		/*
		 * RaycastForwardUnsorted
		 * 
		 * This function should be used when you don't need the ray-results to be sorted.
		 * It's faster because it doesn't sort the downcast rayhits.
		 * 
		 * */
		public static bool RaycastForwardUnsorted<T>( Vector2 origin, int mask, out List<T> targets )
		{
			List<RaycastHit2D> hits;
			return RaycastAllTargets<T>( origin, Vector2.zero, mask, false, out targets, out hits );

		}


		/*
		 * RaycastDownSorted
		 * 
		 * This casts downwards though the scene, and returns only the sorted hits. 
		 * For most normal cases you should use this method.
		 * 
		 * */
		public static bool RaycastDownSorted<T>( Vector2 origin, int mask, out List<T> targets, out List<RaycastHit2D> hits ) where T : IDPRaycastReceiverSortingProxy
		{

			return RaycastAllTargets<T>( origin, Vector2.down, mask, true, out targets, out hits );

		}
		/*
		 * RaycastDownUnsorted
		 * 
		 * This function should be used when you don't need the ray-results to be sorted.
		 * It's faster because it doesn't sort the downcast rayhits.
		 * 
		 * */
		public static bool RaycastDownUnsorted<T>( Vector2 origin, int mask, out List<T> targets, out List<RaycastHit2D> hits )
		{

			return RaycastAllTargets<T>( origin, Vector2.down, mask, false, out targets, out hits );

		}

		/*
		 * RaycastUpSorted
		 * 
		 * This works like RaycastDownSorted, with the exception that it
		 * casts upwards though the scene, and returns only the sorted hits.
		 * 
		 * */
		public static bool RaycastUpSorted<T>( Vector2 origin, int mask, out List<T> targets, out List<RaycastHit2D> hits ) where T : IDPRaycastReceiverSortingProxy
		{
			return RaycastAllTargets<T>( origin, Vector2.up, mask, true, out targets, out hits );

		}
		/*
		 * RaycastUpUnsorted
		 * 
		 * This function should be used when you don't need the ray-results to be sorted.
		 * It's faster because it doesn't sort the upcast rayhits.
		 * 
		 * */
		public static bool RaycastUpUnsorted<T>( Vector2 origin, int mask, out List<T> targets, out List<RaycastHit2D> hits )
		{
			return RaycastAllTargets<T>( origin, Vector2.up, mask, false, out targets, out hits );

		}

		/*
		 * RaycastAllTargets
		 * 
		 * This is the method used internally by the other methods. Is casts one ray from the given origin,
		 * in the specified direction and returns the results. 
		 * 
		 * */
		private static bool RaycastAllTargets<T>( Vector2 origin, Vector2 direction, int mask, bool sortedHits, out List<T> targets, out List<RaycastHit2D> hits )
		{

			targets = new List<T>();
			hits = new List<RaycastHit2D>();

			List<RaycastHit2D> rayhits = new List<RaycastHit2D>( Physics2D.RaycastAll( origin, direction, raycastDistance, mask ) );
			if( sortedHits )
				rayhits.Sort( SortRaycastHit2D );

			for(int i = 0; i < rayhits.Count; i++)
			{

				RaycastHit2D rayhit = rayhits[ i ];
				if( rayhit.collider != null )
				{

					var touchedReceiver = rayhit.collider.GetComponent<T>();
					if(touchedReceiver != null)
					{

						targets.Add( touchedReceiver );
						hits.Add( rayhit );

					}

				}

			}

			return ( targets.Count > 0 );

		}

		/*
		 * RaycastAllTargets
		 * 
		 * This function is identical to the one above, but with multiple origins instead of one. 
		 * 
		 * */
		private static bool RaycastAllTargets<T>( Vector2[] origins, Vector2 direction, int mask, bool sortedHits, out List<T> targets, out List<RaycastHit2D> hits )
		{

			targets = new List<T>();
			hits = new List<RaycastHit2D>();

			List<RaycastHit2D> rayhits = new List<RaycastHit2D>();
			foreach (Vector2 origin in origins)
				rayhits.AddRange( Physics2D.RaycastAll( origin, direction, raycastDistance, mask ) );

			if ( sortedHits )
				rayhits.Sort( SortRaycastHit2D );

			for ( int i = 0; i < rayhits.Count; i++ )
			{

				RaycastHit2D rayhit = rayhits[ i ];
				if ( rayhit.collider != null )
				{

					var touchedReceiver = rayhit.collider.GetComponent<T>();
					if ( touchedReceiver != null )
					{

						targets.Add( touchedReceiver );
						hits.Add( rayhit );

					}

				}

			}

			return ( targets.Count > 0 );

		}

		/*
		 * SortRaycastHit2D
		 * 
		 * this is where all the sorting takes place.
		 * 
		 * */
		private static int SortRaycastHit2D( RaycastHit2D a, RaycastHit2D b )
		{

			IDPRaycastReceiverSortingProxy proxyA, proxyB;
			bool hasProxyA = GetSortingProxy( a, out proxyA ), hasProxyB = GetSortingProxy( b, out proxyB );
			//a hit without a sorting proxy goes behind every hit that has one
			if ( !hasProxyA || !hasProxyB )
				return hasProxyB.CompareTo( hasProxyA );
						
			//if the sorting layer for A is in front of the sorting layer for B, A should always be in the front
			if ( proxyA.GetSortingLayerValue() > proxyB.GetSortingLayerValue() )
				return -1;

			//if the sorting layers of A and B are equal, then we go deeper into the sorting
			if (proxyA.GetSortingLayerValue() == proxyB.GetSortingLayerValue() )
			{

				//if the order of A is in front of B, A should be in front
				if ( proxyA.GetOrderInLayer() > proxyB.GetOrderInLayer( ) )
					return -1;

				//if the order of A is equal to B, we look deeper into the sorting
				if ( proxyA.GetOrderInLayer() == proxyB.GetOrderInLayer() )
					return SortRaycastHit2DByLowestFirst( a, b );

				//if A is deeper than B, A should be behind B
				return 1;

			}

			//if A is deeper than B, A should be behind B
			return 1;
		}

		/*
		 * SortRaycastHit2DByLowestFirst
		 * 
		 * This function is used when the order and all are the same on the thing that we hit. 
		 * Then we go deeper into the sorting. This function sorts by the lowest possible object first, 
		 * meaning that all things on a floorport below the one you hit, will always be in the front.
		 * 
		 * */
		private static int SortRaycastHit2DByLowestFirst( RaycastHit2D a, RaycastHit2D b )
		{

			//we want the lowest objects FIRST. 
			//we're hitting some object and would like to sort it so the objects on the foor below us is always in front of the one we hit.
			//so we look at the Y-position of the hit.
			if ( a.point.y > b.point.y ) return 1; 

			//if the y-positions are the same
			if ( a.point.y == b.point.y )
				return SortRaycastHit2DByPosition( a, b );//we go deeper with the sorting.

			//if A is lower than B, A should be in front of B
			return -1;
		}


		/*
		 * SortRaycastHit2DByPosition
		 * 
		 * This function is used when the order and all are the same on the thing that we hit. AND the
		 * Y-positions are clearly the same on the hit.
		 * Then we go deeper into the sorting. This function sorts by the closest to the collider's center.
		 * 
		 * */
		private static int SortRaycastHit2DByPosition( RaycastHit2D a, RaycastHit2D b )
		{

			float a_distance = Vector2.Distance( a.point, a.transform.position );
			float b_distance = Vector2.Distance( b.point, b.transform.position );

			if ( a_distance > b_distance ) return 1;
			if ( a_distance == b_distance ) return 0;
			return -1;

		}

		private static bool GetSortingProxy( RaycastHit2D rayHit2D, out IDPRaycastReceiverSortingProxy proxy )
		{

			proxy = rayHit2D.collider.GetComponent<IDPRaycastReceiverSortingProxy>();
			bool foundSortingProxy = proxy != null;
			if ( !foundSortingProxy )
				Debug.LogError( "Sorted Raycaster: " + rayHit2D.collider.gameObject.name + " doesn't implement IDPRaycastReceiverSortingProxy." );

			return foundSortingProxy;

		}

	}

}
