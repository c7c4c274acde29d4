/*
 * A saveable object placed in the scene itself (a static id, never pooled). Its own record is
 * saved only when it is marked for saving; its hierarchy always is.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SaveableObjectStatic : SaveableObject
    {
        [SerializeField] private bool markedForSaving;
        [SerializeField] protected SceneUidHelper uidHelper;

        public bool MarkedForSaving()
        {
            return markedForSaving;
        }

        public virtual SaveData GetSaveData()
        {
            SaveData data = new SaveData();
            data.UniqueId = uniqueDataID;
            return data;
        }
    }
}
