using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// The neck of a pet: it takes a pet necklace from the pet store and nothing else.
    /// </summary>
    public class ActionAreaPetNecklace : ActionAreaAttachSlot
    {
        private const int necklaceItemId = (int)Games.Mall + (int)MallScenes.PetStore + (int)MallPetStoreItems.PetNecklace;

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && item.ItemId == necklaceItemId;
        }
    }
}
