/*
 * Switches to TargetSceneID when triggered, optionally carrying an animal whose landing area is
 * looked up through the uidHelper door entries. If a load is already running, the switch is
 * refused and a coroutine puts the animal back into a door area.
 */
using System.Collections;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public abstract class ScenePortal : SaveableObjectStatic
    {
        [SerializeField]
        [EasyEditor.ReadOnly]
        protected int targetSceneID;
        public int TargetSceneID{
            get{ return targetSceneID; }
            set{ targetSceneID = value;}
        }

        [Tooltip("Used when there are more than one doors in one scene")]
        [SerializeField]
        protected int sceneIDSuffix;

        [SerializeField]
        private Transform landPoint;

        /// <summary>
        /// Refresh (editor only) override to support door area id.
        /// </summary>
        public override void RefreshStaticID(bool forceOverwrite) {
            base.RefreshStaticID(forceOverwrite);

            TryAddDoorAreaID();
        }

        [EasyEditor.Inspector]
        public void TryAddDoorAreaID() {
            // Records this portal's UniqueDataID in the current scene's container as leading to
            // TargetSceneID plus the suffix. TryGetTargetSceneAreaID, run by the door in the other
            // scene, finds this entry.
            uidHelper.TryAddDoorFlag(UniqueDataID, LocationTypeHelper.GetCurrentLocationId(), GetSceneIDWithSuffix(TargetSceneID), name);
        }

        private string TryGetTargetSceneAreaID() {
            string tempAreaID = string.Empty;

            // Searches the target scene's container for a door whose recorded target is this
            // scene's ID plus this door's suffix, which is the door there that leads back here
            // with the same suffix. Returns empty when none matches.
            uidHelper.TryGetDoorAreaUID(GetSceneIDWithSuffix(LocationTypeHelper.GetCurrentLocationId()), TargetSceneID, out tempAreaID);

            return tempAreaID;
        }

        private int GetSceneIDWithSuffix(int sceneID) {
            // % binds before +, so only the suffix is reduced: scene 12 with suffix 3 gives 15,
            // and suffix 103 also gives 15.
            return sceneID + sceneIDSuffix % 100;
        }

        protected bool SwitchScene(Animal animal, ActionAreaAttach area = null){
            var data = new ActionAreaDoorPortal.PortalData();
            data.targetSceneAreaID = TryGetTargetSceneAreaID();
            data.targetAnimal = animal;
            data.targetSceneId = TargetSceneID;

            return SwitchScene(data, area);
        }

        protected bool SwitchScene(ActionAreaDoorPortal.PortalData portalData = default(ActionAreaDoorPortal.PortalData), ActionAreaAttach area = null){
            // No second load starts while one runs; the method returns false instead.
            if (TownLoader.IsLoading()){
                /// To make sure the animal is homed when loading finishes.
                StartCoroutine(CheckAnimalLandState(portalData.targetAnimal, area));
                return false;
            }

            // The default PortalData used by entrance touches has no animal, so only switches that
            // carry an animal notify LocalSceneManager.
            if(portalData.targetAnimal != null) {
                LocalSceneManager.Instance.NotifyAnimalTriggeredPortal(portalData);
            }
            
            TownLoader.LoadSceneWithId(TargetSceneID);
        
            return true;
        }

        IEnumerator CheckAnimalLandState(Animal animal, ActionAreaAttach area){
            // Waits one frame, then does nothing unless both animal and area are set. Otherwise it
            // interrupts the area's action and reattaches the animal to an ActionAreaDoorPortal,
            // at landPoint when one is assigned.
            yield return null;

            if (animal == null || area == null){
                yield break;
            }

            area.InterruptAction(animal);

            Vector2? targetPosition = null;
            if(landPoint != null) {
                targetPosition = (Vector2)landPoint.position;
            }

            animal.TryToAttach(new System.Collections.Generic.List<System.Type>() {typeof(ActionAreaDoorPortal)}, targetPosition, true);

            ItemTweener.ScaleDownItemDraggable(animal);
        }
    }
}
