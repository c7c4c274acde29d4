/*
 * The item list of the current save format, which JsonUtility fills from and writes to the _items
 * field. _version is written with it, so EncryptedDataParser recognises the save as version 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
    [Serializable]
    public class IAPItemDatabase
    {
        public const int Version = 3;

        [SerializeField] private List<IAPVendorData> _items = new List<IAPVendorData>();
        [SerializeField] private int _version = Version;

        public IAPItemDatabase(List<IAPVendorData> items)
        {
            _items = new List<IAPVendorData>(items);
        }

        /// <summary>
        /// Get Items as a list.
        /// </summary>
        public List<IAPVendorData> GetItems()
        {
            return new List<IAPVendorData>(_items);
        }
    }
}
