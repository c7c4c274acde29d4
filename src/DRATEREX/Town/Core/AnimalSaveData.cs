/*
 * Save record of an animal: the item fields plus the animal's type, so the database knows in
 * which scene each animal is.
 */
namespace DRATEREX.Town.Core
{
    public class AnimalSaveData : ItemSaveData
    {
        public AnimalType AnimalType;

        public AnimalSaveData( ItemSaveData baseData ) : base( baseData )
        {
        }
    }
}
