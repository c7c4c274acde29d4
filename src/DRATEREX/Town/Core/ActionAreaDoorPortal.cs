/*
 * The area in front of a scene door: an animal put there goes through the door (the door listens
 * to OnItemInPosition). PortalData tells where an animal that went through is to appear.
 */
using System;

namespace DRATEREX.Town.Core
{
    public class ActionAreaDoorPortal : ActionAreaAttach
    {
        [Serializable]
        public struct PortalData
        {
            public string targetSceneAreaID;
            public Animal targetAnimal;
            public int targetSceneId;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && item is Animal;
        }
    }
}
