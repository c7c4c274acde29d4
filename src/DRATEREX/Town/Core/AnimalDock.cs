/*
 * The dock the player drags animals out of into the scene. Its category buttons choose which of
 * the animals lying in its areas are shown (adult animals, adult humans, children or all); the
 * shown ones stand in a row to the right of their area's position, the others are hidden. The row
 * closes up whenever an animal leaves or arrives.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class AnimalDock : SaveableObjectStatic
    {
        [SerializeField] private AnimalCategoryButton categoryButton;
        [SerializeField] private float animalSpacing = 2f;

        private AnimalCategory currentCategory = AnimalCategory.All;

        public override void Initialize()
        {
            base.Initialize();

            categoryButton.Initialize(category => ChangeCategory(category));
            categoryButton.MoveIn(false);
            ChangeCategory(currentCategory, false);
        }

        public void ChangeCategory(AnimalCategory category, bool withTween = true)
        {
            currentCategory = category;
            categoryButton.ChangeCategory(category, withTween);
            ArrangeAnimals();
        }

        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            ArrangeAnimals();
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            ArrangeAnimals();
        }

        private void ArrangeAnimals()
        {
            foreach (ActionAreaAttach area in GetSaveableAreas())
            {
                int shown = 0;
                foreach (SaveableObject possessedObject in area.PossessedObjects)
                {
                    Animal animal = possessedObject as Animal;
                    if (animal == null)
                    {
                        continue;
                    }

                    if (IsInCategory(animal.AnimalVisual, currentCategory))
                    {
                        animal.ToggleObject(ObjectState.Active, true);
                        animal.transform.position = area.transform.position + Vector3.right * animalSpacing * shown;
                        shown++;
                    }
                    else
                    {
                        animal.ToggleObject(ObjectState.InActiveAndHiding, true);
                    }
                }
            }
        }

        private static bool IsInCategory(AnimalVisual visual, AnimalCategory category)
        {
            switch (category)
            {
                case AnimalCategory.All:
                    return true;
                case AnimalCategory.AnimalAdult:
                    return !visual.IsChild && visual.IsAnimal;
                case AnimalCategory.HumanAdult:
                    return !visual.IsChild && !visual.IsAnimal;
                case AnimalCategory.Child:
                    return visual.IsChild;
            }
            return false;
        }
    }
}
