using System;

using DRATEREX.Town.Core;

using UnityEngine;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// The place of one jigsaw piece on the board: it takes only the piece of its own index, which
    /// is then rightly placed. When every slot of the board holds its piece the puzzle is done, and
    /// a moment later all pieces take another picture and scatter again.
    /// </summary>
    public class PlayGroundJigsawAreaSlot : ActionAreaAttachSlot
    {
        private const float resetDelay = 2f;

        [SerializeField] private int jigsawIndex;

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            var jigsaw = item as MallPlayGroundJigsawItem;
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && jigsaw != null && jigsaw.JigsawIndex == jigsawIndex;
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            ((MallPlayGroundJigsawItem)itemDraggable).SetRightPositionState(true);

            var slots = transform.parent.GetComponentsInChildren<PlayGroundJigsawAreaSlot>();
            if (Array.TrueForAll(slots, slot => slot.IsSlotTaken()))
            {
                this.Invoke(() => ResetJigsaw(slots), resetDelay);
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            ((MallPlayGroundJigsawItem)itemDraggable).SetRightPositionState(false);
        }

        private void ResetJigsaw(PlayGroundJigsawAreaSlot[] slots)
        {
            var types = (JigsawTypeEnum[])Enum.GetValues(typeof(JigsawTypeEnum));
            var jigsawType = types[UnityEngine.Random.Range(0, types.Length)];
            foreach (var slot in slots)
            {
                if (slot.IsSlotTaken())
                {
                    ((MallPlayGroundJigsawItem)slot.PossessedObjects[0]).RestJigsawItem(jigsawType);
                }
            }
        }
    }
}
