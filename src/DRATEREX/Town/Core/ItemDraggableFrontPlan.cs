/*
 * The plane in front of the scene where dragged items are carried: a registered item moves onto it
 * (and in front of everything) when its drag starts, and is let go when the drag ends.
 * ReleaseAllDraggedItemDraggables ends every drag still going on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemDraggableFrontPlan : MonoBehaviour
    {
        [SerializeField] private int sortingLayerValue;
        [SerializeField] private int sortingOrder;

        private List<ItemDraggable> draggedItems = new List<ItemDraggable>();

        public void Initialize()
        {
            draggedItems.Clear();
        }

        public void RegisterItemDraggable(ItemDraggable item)
        {
            item.OnItemDragStart -= HandleOnItemDragStart;
            item.OnItemDragStart += HandleOnItemDragStart;
            item.OnItemDragEnd -= HandleOnItemDragEnd;
            item.OnItemDragEnd += HandleOnItemDragEnd;
        }

        public void ReleaseAllDraggedItemDraggables()
        {
            foreach (ItemDraggable item in draggedItems.ToArray())
            {
                item.Drag.ForceStopDragging();
            }
        }

        private void HandleOnItemDragStart(ItemDraggable item)
        {
            draggedItems.Add(item);
            item.transform.SetParent(transform, true);
            item.SetSortingLayerValueAndOrder(sortingLayerValue, sortingOrder);
        }

        private void HandleOnItemDragEnd(ItemDraggable item)
        {
            draggedItems.Remove(item);
        }
    }
}
