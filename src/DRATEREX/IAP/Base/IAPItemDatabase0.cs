/*
 * Holds the oldest format's item list, unique by ID, which JsonUtility fills from and writes to
 * the _items field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
    [Serializable]
    public class IAPItemDatabase0
	{
        [SerializeField] private List<BaseItemData0> _items = new List<BaseItemData0>();

        public void AddItem(BaseItemData0 newItem)
        {
            // IDs stay unique: an item whose ID is already present is dropped and the first one is
            // kept.
            var existingItem =  _items.Find(e => e.ID == newItem.ID);
            if (existingItem != null)
            {
                return;
            }
            
            _items.Add(newItem);
        }

        /// <summary>
        /// Get Items as a list.
        /// </summary>
        public List<BaseItemData0> GetItems()
        {
            // A shallow copy: adding to or removing from the result leaves _items unchanged, but
            // the item objects are shared.
            var result = new List<BaseItemData0>(_items);
            return result;
        }

        public BaseItemData0 GetItemDataFromId(string itemId)
        {
            return _items.Find(e => e.ID == itemId);
        }

        public bool IsItemPurchased(string itemID)
        {
            // An unknown ID is logged and reported as not bought rather than throwing.
            bool result = false;

            var itemData = GetItemDataFromId(itemID);
            if (itemData == null)
            {
                IAPBaseLogger.Log($"Error: Could not find {itemID} in IsItemBought().");
            }
            else
            {
                result = itemData.IsBought;
            }

            return result;
        }
	}
}
