/*
 * Sorts an object lying in an area in front of the object that owns the area, lower spots in the
 * area in front of higher ones, within the order range an object leaves for what lies on it.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public static class ObjectSorter
    {
        private const int childOrderOffset = 10;
        private const int childOrderRange = 50;

        public static void SortInArea(SaveableObject saveableObject, Vector3 position)
        {
            ItemDraggable item = saveableObject as ItemDraggable;
            ActionArea area = item != null ? item.CurrentArea : saveableObject.GetComponentInParent<ActionArea>();
            ActionAreaAttach attachArea = area as ActionAreaAttach;
            if (area == null || !(area.Owner is ISortingProxy) || (attachArea != null && attachArea.SortAbsoluteInside))
            {
                return;
            }

            int sortingOrder = area.GetOrderInLayer() + childOrderOffset;
            if (area.AreaCollider != null)
            {
                Bounds bounds = area.AreaCollider.bounds;
                sortingOrder += Mathf.RoundToInt(Mathf.InverseLerp(bounds.max.y, bounds.min.y, position.y) * (childOrderRange - 1));
            }

            foreach (ISortingProxy proxy in saveableObject.GetComponents<ISortingProxy>())
            {
                proxy.SetSortingLayerValueAndOrder(area.GetSortingLayerValue(), sortingOrder);
            }
        }
    }
}
