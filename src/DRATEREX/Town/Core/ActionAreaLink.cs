/*
 * A zone that hands what is dropped on it over to the attach area it links to, at the spot it was
 * dropped on (kept inside that area).
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ActionAreaLink : ActionArea
    {
        [SerializeField] private ActionAreaAttach linkedArea;

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && linkedArea.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            return linkedArea.TriggerAction(item, useTween, desiredPosition.HasValue ? desiredPosition.Value : (Vector2)item.transform.position);
        }
    }
}
