/*
 * Save record for the washing machine: its open state and a string-to-float map. The constructor
 * copies only UniqueId and leaves the map null until assigned.
 */
using DRATEREX.Town.Core;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1WashingMachineData : SaveData
    {
        public bool isOpen;

        public Dictionary<string, float> washedItemDic;

        public StreetHouse1WashingMachineData(SaveData baseData)
        {
            this.UniqueId = baseData.UniqueId;
        }
    }
}
