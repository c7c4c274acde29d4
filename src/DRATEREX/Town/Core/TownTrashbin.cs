/*
 * A bin: an item dropped in it is thrown away, given back to the item pool.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class TownTrashbin : ActionArea
    {
        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            base.TriggerAction(item, useTween, desiredPosition);
            ItemDraggablePoolManager.Instance.ReturnItem(item);
            return true;
        }
    }
}
