/*
 * Save record for whether the house sofa is open; the constructor copies only UniqueId.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using EasyEditor;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1SofaSaveData : SaveData
    {
        public bool isOpen;

        public StreetHouse1SofaSaveData(SaveData baseData)
        {
            this.UniqueId = baseData.UniqueId;
        }
    }
}
