/*
 * Save record for a radio's on/off state; the constructor copies only UniqueId.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class RadioSaveData : SaveData
    {
        public bool isOn;

        public RadioSaveData(SaveData baseData)
        {
            this.UniqueId = baseData.UniqueId;
        }
    }
}
