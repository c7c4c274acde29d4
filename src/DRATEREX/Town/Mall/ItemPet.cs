using DRATEREX.Town.Core;

using UnityEngine;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// A pet, drawn by its PetVisual in the colours and pattern of its settings. It sleeps while it
    /// lies in a pet bed and eats the food put in its own areas.
    /// </summary>
    public class ItemPet : ItemDraggable
    {
        [SerializeField] private PetVisual petVisual;

        [SerializeField] private PetVisualSettings visualSettings = new PetVisualSettings();

        public PetVisual PetVisual { get { return petVisual; } }

        public override void Initialize()
        {
            base.Initialize();

            petVisual.Initialize();
            petVisual.SetPetVisualSettings(visualSettings);
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);

            petVisual.ToggleSleep(area.Owner is PetBed);
        }

        public override void OnDetachedFromArea(ActionArea area)
        {
            base.OnDetachedFromArea(area);

            petVisual.ToggleSleep(false);
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);

            if (item is ItemConsumable)
            {
                petVisual.PlayEatAnimation();
            }
        }
    }
}
