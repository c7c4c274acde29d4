/*
 * A saveable object placed in the scene itself (a static id, never pooled). Its own record is
 * saved only when it is marked for saving; its hierarchy always is. RefreshStaticID (an editor
 * tool) gives it an id from the scene's uid store when it has none valid there, or when forced.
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

        public virtual void RefreshStaticID(bool forceOverwrite)
        {
            int sceneId = LocationTypeHelper.GetCurrentLocationId();
            if (forceOverwrite || !uidHelper.IsUidValid(sceneId, uniqueDataID))
            {
                uniqueDataID = uidHelper.GetUid(sceneId);
            }
        }
    }
}
