/*
 * An item save record that also carries the wild-animal type. Its constructor copies the base item
 * fields from an existing record.
 */
namespace DRATEREX.Town.Holiday
{
	using DRATEREX.Town.Core;
	
	public class WildAnimalSaveData : ItemSaveData
	{
		public WildAnimalTypes wildAnimalType;
		
		public WildAnimalSaveData(ItemSaveData baseData) : base(baseData)
		{
			UniqueId = baseData.UniqueId;
			DefaultLocationId = baseData.DefaultLocationId;
			ItemId = baseData.ItemId;
			LocationId = baseData.LocationId;
			Position = baseData.Position;
			LocalPosition = baseData.LocalPosition;
			EffectSaveData = baseData.EffectSaveData;
		}
	}
}
