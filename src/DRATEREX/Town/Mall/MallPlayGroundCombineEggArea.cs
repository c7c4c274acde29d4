/*
 * Lets an egg top snap onto an egg only when its egg type matches the egg referenced by
 * petEggItem, and closes that egg once a matching top is positioned. The trigger check and the
 * positioning step both go through the same type comparison.
 */
using DRATEREX.Town.Core;

using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallPlayGroundCombineEggArea : ActionAreaAttachSlot
    {
        [SerializeField] private MallPlayGroundEggItem petEggItem;

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            var preResult = true;
            var result = base.CanItemTriggerArea(item, ignoreActiveStatus);
            // preResult is always true, so a matching top keeps the base result unchanged; any
            // other item is rejected whatever the base check returned.
            if (CheckEggType(item))
            {
                result &= preResult;
            }
            else
            {
                result = false;
            }
            return result;
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            if (CheckEggType(itemDraggable))
            {
                petEggItem.CloseTheEgg();
            }
        }

        private bool CheckEggType(ItemDraggable itemDraggable)
        {
            // The as-cast doubles as the filter: anything that is not a MallPlayGroundEggTopItem
            // gives false.
            var topItem = itemDraggable as MallPlayGroundEggTopItem;

            if (topItem != null && petEggItem.PetEggType == topItem.PetEggType)
            {
                return true;
            }
            return false;
        }
    }
}
