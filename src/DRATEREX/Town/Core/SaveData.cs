/*
 * Base of every save record: the saved object's unique id, the location (scene id) it is in and
 * the location it belongs to by default. Records are kept as their own subclass, so a reader casts
 * them back to the type its object wrote.
 */
using System;

namespace DRATEREX.Town.Core
{
    [Serializable]
    public class SaveData
    {
        public string UniqueId;
        public int LocationId;
        public int DefaultLocationId;

        public SaveData()
        {
        }

        public SaveData(SaveData data)
        {
            UniqueId = data.UniqueId;
            LocationId = data.LocationId;
            DefaultLocationId = data.DefaultLocationId;
        }
    }
}
