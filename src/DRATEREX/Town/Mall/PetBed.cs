/*
 * Bed item that, whenever its wrap effect toggles, turns off the particle effect of a pet held in
 * its first owned area while wrapped and turns it back on when unwrapped.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class PetBed : ItemDraggable
    {
        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);

            if (((ActionAreaAttachSlot)ownedAreas[0]).PossessedObjects.Count > 0)
            {
                var pet = ((ActionAreaAttachSlot)ownedAreas[0]).PossessedObjects[0] as ItemPet;
                if (pet != null)
                {
                    pet.PetVisual.ToggleParticle(!wrapped);
                }
            }
        }
    }
}
