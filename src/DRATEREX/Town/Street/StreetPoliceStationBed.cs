/*
 * A folding bed that flips between two states. Opened shows the real frame and quilt with an
 * active slot; folded is shown by an SVG animation. A touch toggles the bed only when the slot is
 * empty and the animation is idle. The tap collider is disabled while an item occupies an owned
 * area.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetPoliceStationBed : SaveableObjectStatic
    {
        [SerializeField]
        private StreetSVGAnimator bedAnimator;
        [SerializeField]
        private ActionAreaAttachSlot bedSlot;
        [SerializeField]
        private GameObject baseFrame;
        [SerializeField]
        private GameObject quilt;
        [SerializeField]
        private BoxCollider2D tapCollider;
        [SerializeField]
        private string soundName;

        /// <summary>
        /// The bed starts opened, so the first valid touch folds it.
        /// </summary>
        private bool isOpened = true;

        public void OnTouch()
        {
            if (bedSlot.PossessedObjects.Count <= 0 && !bedAnimator.isPlaying)
            {
                ToggleBed(!isOpened);
            }
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            tapCollider.enabled = false;
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            tapCollider.enabled = true;
        }

        private void ToggleBed(bool isOpen)
        {
            isOpened = isOpen;
            // Folding hides the real bed and disables the slot at once, before the animation
            // plays. Opening defers both steps to OnBedRotateCompleted.
            if(!isOpen)
            {
                ToggleRealBedSVG(false);
                bedSlot.ToggleArea(ObjectState.InActive);
            }
            bedAnimator.direction = isOpen;
            bedAnimator.Restart();
            LocalSceneManager.Instance.SoundPlayer.Play(soundName);
        }

        public void OnBedRotateCompleted()
        {
            // After a folding run the direction is false, so the folded SVG stays and the slot
            // remains inactive.
            if (bedAnimator.direction)
            {
                ToggleRealBedSVG(true);
                bedSlot.ToggleArea(ObjectState.Active);
            }
        }

        private void ToggleRealBedSVG(bool isShow)
        {
            baseFrame.SetActive(isShow);
            quilt.SetActive(isShow);
            bedAnimator.gameObject.SetActive(!isShow);
        }
    }
}
