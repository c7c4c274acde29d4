/*
 * Keeps per-scene registries of generated static IDs, and of which ID belongs to a door leading to
 * which scene. SceneUidContainer holds one scene's list of IDs and its door entries.
 * SceneUidHelper finds the container for a scene ID, caches the lookup, and forwards each call to
 * it. Door entries are accepted only for IDs the container issued, and CleanUpUids drops them
 * along with their ID.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    [Serializable]
    public struct DoorAreaID
    {
        public string Name;
        public string UID;
        public int TargetSceneID;

        public DoorAreaID(string name, string uid, int sceneID) {
            Name = name;
            UID = uid;
            TargetSceneID = sceneID;
        }
    }
    public class SceneUidContainer : MonoBehaviour
    {
        [SerializeField]
        [EasyEditor.ReadOnly]
        private int sceneId;

        public int SceneID { get { return sceneId; } set { sceneId = value; } }

        [SerializeField]
        [EasyEditor.ReadOnly]
        private List<string> uids;

        [SerializeField]
        [EasyEditor.ReadOnly]
        private List<DoorAreaID> doorAreaIDs;

        public string GetUid()
        {
            string tempUid;
            // Draws IDs until one is not already in this container's list, so uniqueness is
            // checked only within this scene.
            do {
                tempUid = SaveDataHelper.CreateStaticID(UniqueIDGenerator.GenerateID());
            } while (HasUid(tempUid));

            uids.Add(tempUid);
            SaveEditorChanges();

            return tempUid;
        }

        public void ReturnUid(string uid)
        {
            // Removes only from uids; door entries for this ID stay in doorAreaIDs.
            uids.Remove(uid);
            SaveEditorChanges();
        }

        public bool HasUid(string uid)
        {
            return uids.Contains(uid);
        }

        public void CleanUpUids(List<string> uidsInUse)
        {
            // Walks backwards so that RemoveAt does not shift entries not yet checked. Each
            // removed ID also loses its door entries.
            for (int i = uids.Count - 1; i >= 0; i--)
            {
                if (!uidsInUse.Contains(uids[i]))
                {
                    Debug.LogWarning("Removing uid from " + sceneId + " container. Uid: " + uids[i]);
                    TryCleanIdFromDoorList(uids[i]);
                    uids.RemoveAt(i);
                    SaveEditorChanges();
                }
            }
        }

        private void SaveEditorChanges()
        {
        }

        private void TryCleanIdFromDoorList(string uid) {
            for (int i = 0; i < doorAreaIDs.Count; i++) {
                if (doorAreaIDs[i].UID == uid) {
                    doorAreaIDs.RemoveAt(i);

                    // Steps back after RemoveAt so the element shifted into this index is also
                    // checked.
                    i--;
                }
            }
        }

        public void TryAddDoorFlag(string uid, int targetSceneID, string name) {
            // Only IDs issued by this container are accepted. Any older entry for the same ID is
            // removed first, so each ID maps to one target scene.
            if (uids.Contains(uid)) {
                TryCleanIdFromDoorList(uid);

                doorAreaIDs.Add(new DoorAreaID(name, uid, targetSceneID));
                SaveEditorChanges();

                Debug.Log("SceneUidContainer(" + gameObject.name + "): add uid " + uid + " into doorAreaIDs");
            }
            else {
                Debug.Log("SceneUidContainer(" + gameObject.name + "): does not contain uid " + uid);
            }
        }

        public bool TryGetDoorAreaUID(int targetSceneID, out string uid) {
            uid = string.Empty;

            // Returns the first entry whose target matches. When none does, uid stays empty and
            // the result is false.
            for (int i = 0; i < doorAreaIDs.Count; i++) {
                DoorAreaID doorAreaID = doorAreaIDs[i];

                if (doorAreaID.TargetSceneID == targetSceneID) {
                    uid = doorAreaIDs[i].UID;
                    break;
                }
            }
            
            return uid != string.Empty;
        }
    }
    public class SceneUidHelper : MonoBehaviour
    {
        [SerializeField]
        private List<SceneUidContainer> uidContainers;

        /// <summary>
        /// Filled lazily by GetUidContainer. A scene with no container is not cached, so each call
        /// for it searches the list again and gets null.
        /// </summary>
        private Dictionary<int, SceneUidContainer> uidContainersLookUp = new Dictionary<int, SceneUidContainer>();

        public string GetUid(int sceneId)
        {
            return GetUidContainer(sceneId).GetUid();
        }

        public void ReturnUid(int sceneId, string uid)
        {
            GetUidContainer(sceneId).ReturnUid(uid);
        }

        public bool IsUidValid(int sceneId, string uid)
        {
            return GetUidContainer(sceneId).HasUid(uid);
        }

        public void CleanUpUids(int sceneId, List<string> uidsInUse)
        {
            GetUidContainer(sceneId).CleanUpUids(uidsInUse);
        }

        private SceneUidContainer GetUidContainer(int sceneId)
        {
            SceneUidContainer container;
            if (!uidContainersLookUp.TryGetValue(sceneId, out container))
            {
                container = uidContainers.Find((uidContainer) => {
                    return uidContainer.SceneID == sceneId;
                });

                if (container != null)
                    uidContainersLookUp.Add(sceneId, container);
            }

            return container;
        }

        // MARK: Action area door connections

        public void TryAddDoorFlag(string uid, int currentSceneID, int targetSceneID, string name = "") {
            GetUidContainer(currentSceneID).TryAddDoorFlag(uid, targetSceneID, name);
        }

        public bool TryGetDoorAreaUID(int currentSceneID, int targetSceneID, out string uid) {
            // The lookup runs in the target scene's container and matches entries that point back
            // to currentSceneID.
            return GetUidContainer(targetSceneID).TryGetDoorAreaUID(currentSceneID, out uid);
        }
    }
}
