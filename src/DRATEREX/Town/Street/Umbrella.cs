/*
 * Runs a draggable umbrella that plays its animation with direction true when attached to an
 * animal's hand and false when detached, each time with the Umbrella sound. Wrapped umbrellas skip
 * both. Reset plays it with direction false.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Street
{
    public class Umbrella : ItemDraggable
    {
        [SerializeField] private StreetSVGAnimator animation = default;

        public override void Reset()
        {
            base.Reset();

            animation.direction = false;
            animation.Play();
        }

        /// <summary>
        /// Wrapping sets the animation progress to 0 and redraws the mesh before base handling, so
        /// a wrapped umbrella shows the animation's first frame.
        /// </summary>
        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
        {
            if (wrapped)
            {
                animation.progress = 0;
                animation.UpdateMesh();
            }

            base.OnWrapEffectToggled(wrapped, bySaveData, withChildren);
        }

        protected override void HandleOnAttachedToAnimalHand( Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);

            if (IsWrapped())
                return;

            animation.direction = true;
            animation.Play();
            ItemSoundManager.Instance.PlayCustomItemSound("Umbrella", transform, true);
        }

        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();

            if (IsWrapped())
                return;

            animation.direction = false;
            animation.Play();
            ItemSoundManager.Instance.PlayCustomItemSound("Umbrella", transform, true);
        }

    }
}
