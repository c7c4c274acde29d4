/*
 * Save record for a lock item: the base item fields plus whether it is unlocked. The constructor
 * copies identity, location, position, local position and effect data.
 */
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class LockSaveData : ItemSaveData
    {
        public bool isUnlocked;

        public LockSaveData(ItemSaveData baseData) : base(baseData)
        {
            this.UniqueId = baseData.UniqueId;
            this.DefaultLocationId = baseData.DefaultLocationId;
            this.ItemId = baseData.ItemId;
            this.LocationId = baseData.LocationId;
            this.Position = baseData.Position;
            this.LocalPosition = baseData.LocalPosition;
            this.EffectSaveData = baseData.EffectSaveData;
        }
    }
}
