/*
 * Rolls a car's tires while its item is dragged, setting every tire's z rotation from how far this
 * object has moved along x since Initialize. The dragging and drag end handlers are added on each
 * drag start and removed on drag end, so they run only during a drag.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetStreet1CarTire : MonoBehaviour, IInitializeable
    {
        #region SERIALIZED_VAR
        [SerializeField]
        Transform[] tires;

        [SerializeField]
        DRATEREX.Town.Core.ItemDraggable itemDraggable;
        #endregion

        private bool inited;
        private Vector3 initPosition;

        [SerializeField]
        private float tireRadius = 1;

        public void Initialize()
        {
            // Guard against subscribing the drag start handler twice.
            if (inited)
            {
                return;
            }
            inited = true;

            initPosition = transform.position;
            itemDraggable.OnItemDragStart += OnItemDragStart;
        }

        void OnItemDragStart(Core.ItemDraggable item)
        {
            itemDraggable.OnItemDragging += OnItemDragging;
            itemDraggable.OnItemDragEnd += OnItemDragEnd;
        }

        void OnItemDragging(Core.ItemDraggable item)
        {
            float dist = transform.position.x - initPosition.x;

            foreach (var t in tires)
            {
                // The angle is absolute, not added up. With tireRadius 1, an object 2 units right
                // of its start gives every tire 2 degrees, and moving back to the start gives 0.
                t.localRotation = Quaternion.Euler(new Vector3(0, 0, dist * tireRadius));
            }
        }

        void OnItemDragEnd(Core.ItemDraggable item)
        {
            itemDraggable.OnItemDragEnd -= OnItemDragEnd;
            itemDraggable.OnItemDragging -= OnItemDragging;
        }
    }
}
