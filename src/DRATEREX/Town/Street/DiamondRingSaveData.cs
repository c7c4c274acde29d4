/*
 * Save record for a diamond ring item: the base item fields plus the ring type. The constructor
 * copies identity, item, location, default location, position, local position and effect data from
 * an existing item record.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using EasyEditor;

namespace DRATEREX.Town.Street
{
    public class DiamondRingSaveData : ItemSaveData
    {
        public DiamondRingType diamondRingType;

        public DiamondRingSaveData(ItemSaveData baseData) : base(baseData)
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
