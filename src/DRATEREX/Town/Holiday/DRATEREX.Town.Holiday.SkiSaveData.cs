/*
 * An item save record for skis that adds a graphic index. Its constructor copies the base
 * identifiers, position and effect data.
 */
namespace DRATEREX.Town.Holiday
{
	using DRATEREX.Town.Core;
	
	public class SkiSaveData : ItemSaveData
	{
		public int SVGIndex;
		
		public SkiSaveData(ItemSaveData baseData) : base(baseData)
		{
			UniqueId = baseData.UniqueId;
			ItemId = baseData.ItemId;
			LocationId = baseData.LocationId;
			Position = baseData.Position;
			EffectSaveData = baseData.EffectSaveData;
		}
	}
}
