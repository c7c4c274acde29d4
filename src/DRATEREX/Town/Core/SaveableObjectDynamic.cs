/*
 * A saveable object created at run time (items from the pool); its record is always saved.
 */
namespace DRATEREX.Town.Core
{
    public abstract class SaveableObjectDynamic : SaveableObject
    {
        public abstract SaveData GetSaveData();
    }
}
