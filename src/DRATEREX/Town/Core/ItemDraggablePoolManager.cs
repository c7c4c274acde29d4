/*
 * Hands out items by item id: a pooled one when there is one, else a new copy of the item prefab
 * with that id; items given back are reset and kept, inactive, for the next request. The custom
 * sounds of all items are loaded into the item sound manager on request.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A scene instance is used if one exists; otherwise a new object is made. Only Initialize
    /// keeps it across scene loads.
    /// </summary>
    public class ItemDraggablePoolManager : MonoBehaviour
    {
        private static ItemDraggablePoolManager _instance;

        [SerializeField] private List<ItemDraggable> itemPrefabs = new List<ItemDraggable>();

        private List<ItemDraggable> pooledItems = new List<ItemDraggable>();

        public static ItemDraggablePoolManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<ItemDraggablePoolManager>();
                    if (_instance == null)
                    {
                        _instance = new GameObject("ItemDraggablePoolManager").AddComponent<ItemDraggablePoolManager>();
                    }
                }
                return _instance;
            }
        }

        public void Initialize()
        {
            DontDestroyOnLoad(gameObject);
        }

        public ItemDraggable GetItem(int itemId)
        {
            // Pooled items are reused before anything new is made. The first pooled item with a
            // matching id is taken out of the pool.
            ItemDraggable item = pooledItems.Find(pooledItem => pooledItem.ItemId == itemId);
            if (item != null)
            {
                pooledItems.Remove(item);
            }
            else
            {
                ItemDraggable prefab = itemPrefabs.Find(itemPrefab => itemPrefab.ItemId == itemId);
                if (prefab == null)
                {
                    // An unknown id is logged and gives null, which callers such as the blot
                    // manager check for.
                    Debug.LogError("ItemDraggablePoolManager: no item with id " + itemId);
                    return null;
                }
                item = Instantiate(prefab);
            }

            // The item is taken out from under the pool object (keeping its world position) and
            // activated before it is handed out.
            item.transform.SetParent(null, true);
            item.gameObject.SetActive(true);
            return item;
        }

        /// <summary>
        /// The order matters: the item leaves its area, its drag is forced to stop, its data and
        /// transform are reset, and only then is it parked under the pool and deactivated.
        /// </summary>
        public void ReturnItem(ItemDraggable item)
        {
            if (item.CurrentArea != null)
            {
                item.CurrentArea.InterruptAction(item);
            }
            item.Drag.ForceStopDragging();
            item.ResetData();
            item.transform.SetParent(transform, false);
            item.gameObject.SetActive(false);
            // The check stops an item that is returned twice from being pooled twice.
            if (!pooledItems.Contains(item))
            {
                pooledItems.Add(item);
            }
        }

        public void RefreshItemSoundList()
        {
            // Sounds are gathered from the prefabs plus the items found in the scene, each counted
            // once. FindObjectsOfType finds only active objects, so inactive pooled items are not
            // added.
            List<ItemDraggable> items = new List<ItemDraggable>(itemPrefabs);
            foreach (ItemDraggable sceneItem in FindObjectsOfType<ItemDraggable>())
            {
                if (!items.Contains(sceneItem))
                {
                    items.Add(sceneItem);
                }
            }
            ItemSoundManager.Instance.InitializeSoundList(items);
        }
    }
}
