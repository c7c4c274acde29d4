/*
 * Base class for park devices that make seated animals look happy at random intervals for as long
 * as they stay in the device's areas.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetParkPlayingDevice : SaveableObjectStatic
    {
        /// <summary>
        /// animalList and countdownList are parallel lists: index i in one belongs to index i in
        /// the other, so both are always added to and removed from together.
        /// </summary>
        private List<Animal> animalList = new List<Animal>();
        private List<float> countdownList = new List<float>();


        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);

            if (item.Size == ItemDraggableSize.Animal && animalList.Contains(item as Animal) == false)
            {
                animalList.Add(item as Animal);
                // A zero countdown makes the next Update show the happy face at once.
                countdownList.Add(0);
            }
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);

            if (item.Size == ItemDraggableSize.Animal)
            {
                var animal = item as Animal;

                if (animal != null && animalList.Contains(animal))
                {
                    int index = animalList.IndexOf(animal);
                    animalList.RemoveAt(index);
                    countdownList.RemoveAt(index);
                }
            }
        }

        private void ShowHappy(int index)
        {
            var duration = UnityEngine.Random.Range(1f, 2f);
            animalList[index].AnimalVisual.SetFace(AnimalFaceType.Happy, duration);

            // The next happy face comes 3 to 6 seconds after this one ends; for example, a 1.5 s
            // face and a 4 s gap give a countdown of 5.5.
            countdownList[index] = UnityEngine.Random.Range(3f, 6f) + duration;
        }


        private void Update()
        {
            for (int i = 0; i < countdownList.Count; i++)
            {
                if (countdownList[i] > 0)
                    countdownList[i] -= Time.deltaTime;
                else
                    ShowHappy(i);
            }
        }
    }
}
