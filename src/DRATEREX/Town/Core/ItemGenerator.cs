/*
 * Gives out a new item when touched: the item with itemId comes from the pool at this spot and the
 * touch drags it away at once.
 */
using System;
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class ItemGenerator : MonoBehaviour
    {
        public event Action<ItemDraggable> OnItemGenerated;

        [SerializeField] private int itemId;
        [SerializeField] private DPRaycastReceiver receiver;

        private void Awake()
        {
            if (receiver == null)
            {
                receiver = GetComponent<DPRaycastReceiver>();
            }
            receiver.OnTouch += HandleOnTouch;
        }

        private void OnDestroy()
        {
            receiver.OnTouch -= HandleOnTouch;
        }

        private void HandleOnTouch(DPRaycastHit hit)
        {
            ItemDraggable item = ItemDraggablePoolManager.Instance.GetItem(itemId);
            if (item == null)
            {
                return;
            }

            item.transform.position = transform.position;
            item.Initialize();
            item.UniqueDataID = UniqueIDGenerator.GenerateUniqueID();
            item.ToggleObject(ObjectState.Active, true);
            if (OnItemGenerated != null)
            {
                OnItemGenerated(item);
            }
            item.Drag.StartDragging(hit.touch);
        }
    }
}
