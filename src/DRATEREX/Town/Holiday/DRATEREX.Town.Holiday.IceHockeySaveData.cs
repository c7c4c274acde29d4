/*
 * An item save record extended with the puck's chosen graphic index. Its constructor copies the
 * base fields from an existing record.
 */
namespace DRATEREX.Town.Holiday
{
	using DRATEREX.Town.Core;
	
	public class IceHockeySaveData : ItemSaveData
	{
		public int SVGIndex;
		
		public IceHockeySaveData(ItemSaveData baseData) : base(baseData)
		{
			UniqueId = baseData.UniqueId;
			ItemId = baseData.ItemId;
			LocationId = baseData.LocationId;
			Position = baseData.Position;
			EffectSaveData = baseData.EffectSaveData;
		}
	}
}
