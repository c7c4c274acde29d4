/*
 * Save record for a toy ball: the base item fields plus ball type and clicked flag. The
 * constructor copies identity, item, location, default location and position.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class ToyBallSaveData : ItemSaveData
    {
        public ToyBallType toyBallType;
        public bool isClicked;

        public ToyBallSaveData(ItemSaveData baseData) : base(baseData)
        {
            this.UniqueId = baseData.UniqueId;
            this.ItemId = baseData.ItemId;
            this.LocationId = baseData.LocationId;
            this.DefaultLocationId = baseData.DefaultLocationId;
            this.Position = baseData.Position;
        }
    }
}
