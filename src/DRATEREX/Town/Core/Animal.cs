/*
 * A character of the town: an item that is dragged around, sits down in slots (it stands again
 * when it leaves them) and holds items in its two hand slots. Wherever it is attached it takes
 * the state of that area, so an animal switched off while held somewhere is usable again. Its
 * look is built by AnimalVisual and its limbs are placed by AnimalLimpManager. A secret animal
 * starts hidden until it is released; whether it is still hidden is kept per animal type in
 * SecretAnimalDictionary, which is cleared with the save data. Every drag start and end of any
 * animal raises OnAnimalDragToggled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class Animal : ItemDraggable
    {
        public static Dictionary<AnimalType, bool> SecretAnimalDictionary = new Dictionary<AnimalType, bool>();

        public static event Action<bool> OnAnimalDragToggled;

        private const float SECRET_EFFECT_TIME = 2f;

        [SerializeField] private AnimalVisual animalVisual;
        [SerializeField] private AnimalLimpManager animalLimpManager;
        [SerializeField] private ActionAreaAnimalHandSlot rightHandArea;
        [SerializeField] private ActionAreaAnimalHandSlot leftHandArea;
        [SerializeField] private bool isSecretAnimal;
        [SerializeField] private bool isHidden;
        [SerializeField] private EffectController secretAnimalEffect;

        public AnimalVisual AnimalVisual
        {
            get { return animalVisual; }
        }

        public AnimalLimpManager AnimalLimpManager
        {
            get { return animalLimpManager; }
        }

        public ActionAreaAnimalHandSlot RightHandArea
        {
            get { return rightHandArea; }
        }

        public ActionAreaAnimalHandSlot LeftHandArea
        {
            get { return leftHandArea; }
        }

        public bool IsHidden
        {
            get { return isHidden; }
            set
            {
                isHidden = value;
                animalVisual.SetIsHidden(value);
                if (isSecretAnimal)
                {
                    SecretAnimalDictionary[animalVisual.GetAnimalType()] = value;
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            bool hidden;
            if (isSecretAnimal && SecretAnimalDictionary.TryGetValue(animalVisual.GetAnimalType(), out hidden))
            {
                isHidden = hidden;
            }
            animalVisual.SetIsSecretAnimal(isSecretAnimal);
            animalVisual.SetIsHidden(isHidden);
            animalVisual.Initialize();
        }

        public void PlaySecretAnimalEffect()
        {
            secretAnimalEffect.Play(SECRET_EFFECT_TIME);
        }

        public override SaveData GetSaveData()
        {
            AnimalSaveData data = new AnimalSaveData((ItemSaveData)base.GetSaveData());
            data.AnimalType = animalVisual.GetAnimalType();
            return data;
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);

            ToggleObject(area.CurrentState, true);
            animalLimpManager.SetPose(area is ActionAreaAttachSlot ? AnimalLimpManager.AnimalPose.Sit : AnimalLimpManager.AnimalPose.Normal);
        }

        public override void OnDetachedFromArea(ActionArea area)
        {
            base.OnDetachedFromArea(area);

            animalLimpManager.SetPose(AnimalLimpManager.AnimalPose.Normal);
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            if (OnAnimalDragToggled != null)
            {
                OnAnimalDragToggled(true);
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();

            if (OnAnimalDragToggled != null)
            {
                OnAnimalDragToggled(false);
            }
        }
    }
}
